/*
 * Contract a client passes when registering: error, exception and local flags, plus its name,
 * assemblies and published objects.
 */
namespace VELVIVEX.LOG.Foundation.Implementation.Private
{
	public interface IServices
	{
		bool   Errors  {set; get;}
		bool   Exceptions {set; get;}
		bool   Locally {set; get;}
        string ServiceName();
        string[] GetAssemblies();
        string[] GetPublishedObjects();
        IMBRO GetObjectRef(string objName);
	}
}
