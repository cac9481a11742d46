using System;

namespace VELVIVEX.NEWAEM.Foundation
{
  /// <summary>
  /// Base of every action descriptor: the action's name and the sink it is reported under.
  /// </summary>
  [Serializable]
  public class ActionDescriptor
  {
    #region Data
    private string SinkName_;
    private string Name_;
    #endregion

    #region Publics
    public string SinkName
    {
      get
      {
        return SinkName_;
      }
    }

    public string Name
    {
      get
      {
        return Name_;
      }
    }
    #endregion

    #region Constructor and Destructor
    public ActionDescriptor(string sinkName, string actionName)
    {
      SinkName_ = sinkName;
      Name_ = actionName;
    }
    #endregion
  }
}
