/*
 * Declares a virtual key enum, scene recorder state and play mode enums, and IEdenLogic.
 * IEdenLogic tracks uint references, clears parameters and messages, sends messages that return an
 * IEdenLogicFrame, and exposes ack and command callbacks typed by EdenLogicParser delegates.
 */
using UnityEngine;

namespace syvelin.Eden
{
    /// <summary>
    /// These values equal the Windows virtual-key codes for Backspace, Enter, Delete and Escape,
    /// stored as ushort.
    /// </summary>
    public enum EVirtualKey : ushort
    {
        Back = 8,
        Return = 13,
        Delete = 46,
        Escape = 27,
    }

    /// <summary>
    /// Unknown is -1, so Stop at 0 is the default value of a new field.
    /// </summary>
    public enum ESceneRecorderState
    {
        Unknown = -1,
        Stop = 0,
        Play = 1,
        Recording = 2,
        StopAndSave = 3
    }

    public enum ESceneRecorderPlayMode
    {
        /// <summary>
        /// Cicle, not Normal, is 0 and so is the default value.
        /// </summary>
        Cicle = 0,
        Normal = 1,
        Unknown = -1
    }

    public interface IEdenLogic
    {
        int             framesCount     { get; }

        void            AddReference                        ( uint reference );
        void            RemoveReference                     ( uint reference );

        void            ClearAllParameters                  ();
        void            ClearAllMessages                    ();

        /// <summary>
        /// Unlike IEdenLogicController.SendMessage, this returns the frame, and only
        /// msExpiringFrameTime has a default.
        /// </summary>
        IEdenLogicFrame SendMessage                         ( uint id, string strCmdName, string jsonArgs, bool bWantsReturn, string tag, int msExpiringFrameTime = 0 );

        EdenLogicParser.PtrOnAckMessageCallback    onAckCallback       { get; set; }
        EdenLogicParser.PtrOnCommandCallback       onCommandCallback   { get; set; }
    }
}
