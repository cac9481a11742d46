/*
 * Contract for a log sink that receives log entries, component sets, and client register and
 * unregister calls.
 */
namespace VELVIVEX.LOG.Foundation.Implementation.Private
{
    public interface ILog
    {
        void SendLogMessage(SLog message);
        void Client_Register(IServices s);
        void Client_Unregister(string myName);
        void SendComponents(CCC myCCC);
    }
}
