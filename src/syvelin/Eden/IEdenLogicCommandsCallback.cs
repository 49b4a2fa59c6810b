/*
 * Callbacks one object receives for a parameter and reference pair, as passed to
 * IEdenLogicController.AddReference. They cover a read notice, an incoming command with its sender
 * command name, and an ack; the last two also get the source frame and the JSON arguments as a
 * string-keyed dictionary.
 */
using System.Collections.Generic;

namespace syvelin.Eden
{
    public interface IEdenLogicCommandsCallback
    {
        string  typeName    { get; }

        void    CallbackRead    ( uint parameterID, uint referenceID );

        void    CallbackCommand ( IEdenLogicFrame source, string senderCommand, uint parameterID, uint referenceID, string strCommandType, Dictionary<string,object> jsonArgs );

        void    CallbackAck     ( IEdenLogicFrame source, uint parameterID, uint referenceID, string strCommandType, Dictionary<string,object> jsonArgs );
    }
}
