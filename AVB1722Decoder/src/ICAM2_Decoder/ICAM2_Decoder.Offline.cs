/*
 * Runs the replay window on this thread; play blocks until the window closes, then
 * offlinePlayerWindowClosed runs.
 */
using System;
using AVB1722_Decoder;

namespace ICAM2_Decoder
{
    public partial class ICAM2
    {
        private void startOfflinePlayer_Thread(object _HUVSFileLocation)
        {
            _HUVPlayer = new HUVPlayer((String)_HUVSFileLocation);
            _HUVPlayer.play();
            offlinePlayerWindowClosed();
        }
    }
}
