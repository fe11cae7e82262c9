/*
 * Callback contract that receives an integer result for each of two permission responses.
 */
namespace AppodealAds.Unity.Common
{
	public interface IPermissionGrantedListener
	{
		void writeExternalStorageResponse (int result);
		void accessCoarseLocationResponse (int result);
	}
}
