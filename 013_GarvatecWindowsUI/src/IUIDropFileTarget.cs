/*
 * Contract for an object that opens an array of file names.
 */
namespace Garvatec.Windows.UI
{
    public interface IUIDropFileTarget
    {
        void OpenFiles(string[] i_fileNames);
    }
}
