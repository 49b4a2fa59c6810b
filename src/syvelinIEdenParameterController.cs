/*
 * Describes one parameter, identified by uid and tag, that is sent through an Eden client
 * controller. SendValue has overloads for string, float, byte and byte[]. Incoming data is
 * reported through a callback.
 */
using UnityEngine;
using syvelin.Eden;

public interface syvelinIEdenParameterController
{
    // Access
    syvelinIEdenClientController edenDriver { get; set; }
    uint uid { get; set; }
    string tag { get; set; }
    bool withoutCache { get; set; }
	/// <summary>
	/// waitingResponse has only a getter, so callers can read it but not set it.
	/// </summary>
	bool waitingResponse { get; }

    // Callback
    syvelinEdenParameterController.PtrOnData onDataCallback { get; set; }

    // Public Functions
    void SendValue(string value);
    void SendValue(float value);
	void SendValue(byte value);
	void SendValue(byte[] value);
}
