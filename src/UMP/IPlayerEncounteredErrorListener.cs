/*
 * Parameterless callback for a player error, so listeners get no error details.
 */
namespace UMP
{
    public interface IPlayerEncounteredErrorListener
    {
        void OnPlayerEncounteredError();
    }
}
