/*
 * Adds nothing to the project type, so it keeps the same path and validation.
 */
namespace EZSocketDuo
{
	// Class
	public class IQwProject : Gxw2Project
	{
		public IQwProject()
		{
		}
	}
}
