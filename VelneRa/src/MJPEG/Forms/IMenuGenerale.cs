namespace MJPEG.Forms
{
    /// <summary>What an analysis window asks of the main window.</summary>
    public interface IMenuGenerale
    {
        void UpdateStartButtonVideo(bool Action);
        void UpdateWindowSatate(bool Action);
    }
}
