/*
 * Empty class in the dradevan.Tools namespace, with no state or behavior.
 */
namespace dradevan.Tools
{
	public class Information {

		public Information ()
		{
		}
	}
}
