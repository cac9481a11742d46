/*
 * Extends an adapter action with an aspect name and a Global flag. Both constructors file it under
 * the "Aspect Actions" sink and keep the dotted adapter.action name from the base.
 */
using System;

namespace VELVIVEX.AEM.Actions.CCAA.Shared
{
  [Serializable]
  public class AspectActionDescriptor : AdapterActionDescriptor
  {
    #region Data
    string AspectName_;
    bool Global_;
    #endregion

    #region Publics
    public string AspectName
    {
      get
      {
        return AspectName_;
      }
    }

    public bool Global
    {
      get
      {
        return Global_;
      }
    }
    #endregion

    #region Constructor and Destructor
    /// <summary>
    /// aspectName is not folded into the base name, so aspects that share an adapter and an action
    /// get the same dotted name.
    /// </summary>
    public AspectActionDescriptor(string casteName, string adapterName, string aspectName, string actionName, bool global)
        : base(casteName, adapterName, "Aspect Actions", actionName)
    {
      AspectName_ = aspectName;
      Global_ = global;
    }

    /// <summary>
    /// Behaves like the five-argument constructor with global set to false.
    /// </summary>
    public AspectActionDescriptor(string casteName, string adapterName, string aspectName, string actionName)
      : base(casteName, adapterName, "Aspect Actions", actionName)
    {
      AspectName_ = aspectName;
      Global_ = false;
    }
    #endregion

    #region Functionalities
    #endregion
    #region Event Handlers
    #endregion
  }
}
