/*
 * Describes an action that belongs to an adapter within a caste. The name handed to the base is
 * the adapter and action names joined by a dot, while DisplayName keeps only the action part.
 */
using System;

namespace VELVIVEX.AEM.Actions.CCAA.Shared
{
  [Serializable]
  public class AdapterActionDescriptor : CasteActionDescriptor
  {
    #region Data
    string AdapterName_;
    string DisplayName_;
    #endregion

    #region Publics
    public string DisplayName
    {
      get
      {
        return DisplayName_;
      }
    }
    public string AdapterName
    {
      get
      {
        return AdapterName_;
      }
    }
    #endregion

    #region Constructor and Destructor
    /// <summary>
    /// Example: adapter "Cam" and action "Start" give the base name "Cam.Start" under the "Adapter
    /// Actions" sink, with DisplayName "Start".
    /// </summary>
    public AdapterActionDescriptor(string casteName, string adapterName, string actionName)
      : base(casteName, "Adapter Actions", adapterName + "." + actionName)
    {
      AdapterName_ = adapterName;
      DisplayName_ = actionName;
    }

    /// <summary>
    /// Lets a subclass choose the sink. Both constructors reach the three-string caste overload, so
    /// adapter actions are always visible.
    /// </summary>
    public AdapterActionDescriptor(string casteName, string adapterName, string sinkName, string actionName)
        : base(casteName, sinkName, adapterName + "." + actionName)
    {
        AdapterName_ = adapterName;
        DisplayName_ = actionName;
    }
    #endregion

    #region Functionalities
    #endregion
    #region Event Handlers
    #endregion
  }
}
