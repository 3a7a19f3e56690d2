/*
 * Platform contract for loading, resizing, saving and reorienting images held in bitmap type B.
 */
namespace Eldavel.Mobile.Shared.Image
{
    public interface IImageProcessor<B>
    {
        void LoadAndResizeBitmap(string fileName);
        void SaveImage(B bitmap, string fileName);
        B SetImageOrientation(B thumbnail, string orientation);
    }
}
