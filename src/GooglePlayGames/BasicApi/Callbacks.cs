/*
 * Declares two delegate types: an invitation handler with an auto-accept flag, and a byte-buffer
 * transformer chosen by an encrypt flag.
 */
using GooglePlayGames.BasicApi.Multiplayer;

namespace GooglePlayGames.BasicApi
{
    public delegate void InvitationReceivedDelegate(Invitation invitation, bool shouldAutoAccept);
    public delegate byte[] BufferEncrypter(bool encrypt, byte[] data);
}
