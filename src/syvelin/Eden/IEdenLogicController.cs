/*
 * Controller contract: parameters are added or removed by id, and references are keyed by a
 * parameter id plus a reference id, each bound to an IEdenLogicCommandsCallback. Messages are sent
 * without returning a frame, and the Read methods trigger reads in general or per parameter
 * timers.
 */
namespace syvelin.Eden
{
    public interface IEdenLogicController
    {
        int             framesCount     { get; }

        void            AddParameter                        ( uint paramterID );
        void            RemoveParameter                     ( uint paramterID );

        void            AddReference                        ( uint paramterID, uint referenceID, IEdenLogicCommandsCallback callbacks );
        void            RemoveReference                     ( uint paramterID, uint referenceID );

        void            ClearAllParameters                  ();
        void            ClearAllMessages                    ();

        /// <summary>
        /// Returns nothing, unlike IEdenLogic.SendMessage; bWantsReturn and tag also have defaults
        /// here.
        /// </summary>
        void            SendMessage                         ( uint id, string strCmdName, string jsonArgs, bool bWantsReturn = false, string tag = "", int msExpiringFrameTime = 0 );

        void            Read                                ();
        void            ReadTimers                          ( uint paramterID );
        void            ReadGeneral                         ( );
    }
}
