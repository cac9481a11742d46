/*
 * Ties an action descriptor to a caste name and a visibility flag. One constructor fixes the sink
 * to "Caste Actions" and takes visibility from the caller. The other takes the sink from the
 * caller and fixes visibility to true.
 */
using System;
using VELVIVEX.NEWAEM.Foundation;

namespace VELVIVEX.AEM.Actions.CCAA.Shared
{
  [Serializable]
  public class CasteActionDescriptor : ActionDescriptor
  {
    #region Data
    private string CasteName_;
    private bool Visible_;
    #endregion

    #region Publics
    public string CasteName
    {
      get
      {
        return CasteName_;
      }
    }

    public bool Visible
    {
      get
      {
        return Visible_;
      }
    }
    #endregion
    #region Constructor and Destructor
    public CasteActionDescriptor(string casteName, string actionName, bool visible)
      : base("Caste Actions", actionName)
    {
      CasteName_ = casteName;
      Visible_ = visible;
    }

    /// <summary>
    /// Adapter and aspect descriptors reach the base through this overload, so they are always
    /// visible.
    /// </summary>
    public CasteActionDescriptor(string casteName, string sinkName, string actionName)
      : base(sinkName, actionName)
    {
      CasteName_ = casteName;
      Visible_ = true;
    }
    #endregion

    #region Functionalities
    #endregion
    #region Event Handlers
    #endregion
  }
}
