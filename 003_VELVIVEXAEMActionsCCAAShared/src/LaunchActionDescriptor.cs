/*
 * Records a program to start and its parameter string as an action under the fixed "Application
 * Launch Actions" sink. The action name goes to the base unchanged, and the program data can only
 * be read back after construction.
 */
using System;
using VELVIVEX.NEWAEM.Foundation;

namespace VELVIVEX.AEM.Actions.CCAA.Shared
{
  [Serializable]
  public class LaunchActionDescriptor : ActionDescriptor
  {
    #region Data
    string ProgramName_;
    string Parameters_;
    #endregion

    #region Publics
    public string ProgramName
    {
      get
      {
        return ProgramName_;
      }
    }

    public string Parameters
    {
      get
      {
        return Parameters_;
      }
    }
    #endregion

    #region Constructor and Destructor
    public LaunchActionDescriptor(string programName, string parameters, string actionName)
      : base("Application Launch Actions", actionName)
    {
      ProgramName_ = programName;
      Parameters_ = parameters;
    }
    #endregion

    #region Functionalities
    #endregion

    #region Event Handlers
    #endregion
  }
}
