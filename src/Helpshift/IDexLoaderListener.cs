/*
 * Callback interface with one method, onDexLoaded, taking no arguments and returning nothing.
 */
namespace Helpshift
{
	public interface IDexLoaderListener
	{
		
		void onDexLoaded();
	}
}
