/*
 * Base for remotable objects whose lifetime lease never expires; sealed so subclasses keep this.
 */
namespace VELVIVEX.LOG.Foundation
{
	[System.Serializable]
	public abstract class MBRO : System.MarshalByRefObject, IMBRO
	{
		public sealed override object InitializeLifetimeService()
		{
			return null;
		}

	}
}
