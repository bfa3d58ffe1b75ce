/*
 * Tells the save-load screen whether to write a save or read one.
 */
namespace ELBELIA.UI
{
    public enum EMainSaveLoadScreenMode
    {
        Save = 0,
        Load = 1,
    }
}
