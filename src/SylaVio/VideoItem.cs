/*
 * Contract for a video entry offering an id string and a picture string.
 */
namespace SylaVio
{
	public interface VideoItem
	{
		string GetId();
		string GetPicture();
	}
}
