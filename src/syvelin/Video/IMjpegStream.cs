namespace syvelin.Video
{
	/// <summary>
	/// Same members as IMjpegStream, but bound to the ImageStream callback types, so one class
	/// cannot serve both contracts through a single callback type.
	/// </summary>
	public interface IImageStream
	{
		
		string host { get; }
		ushort port { get; }
		/// <summary>
		/// Unlike host and port, the source can be changed after construction.
		/// </summary>
		string source { get; set; }
		string url { get; }
		string user { get; }
		string password { get; }

		/// <summary>
		/// Settable, so assigning replaces any handler already attached.
		/// </summary>
		ImageStream.PtrOnErrorCallback onErrorCallback { get; set; }
		ImageStream.PtrOnDataCallback onDataCallback { get; set; }

		/// <summary>   Dequeue frame or null. </summary>
		/// <returns>   The frame bytes, or null. </returns>
		byte[] DequeueFrame();

		/// <summary>   Peek the frame or null </summary>
		/// <returns>   The frame bytes, or null. </returns>
		byte[] PeekFrame();

		/// <summary>   Delete all frames. </summary>
		void DeleteAllFrames();

		/// <summary>   Dumps this object to a string </summary>
		/// <returns>   A string. </returns>
		string Dump();
	}

	/// <summary>
	/// Frames are queued; PeekFrame leaves the queue unchanged while DequeueFrame removes the frame
	/// it returns.
	/// </summary>
	public interface IMjpegStream
	{
		/// <summary>   Gets the host address </summary>
		/// <value> The host. </value>
		string host { get; }

		/// <summary>   Gets the port </summary>
		/// <value> The port. </value>
		ushort port { get; }

		/// <summary>   Gets the url </summary>
		/// <value> The url. </value>
		string url { get; }
		string source { get; set; }
		string user { get; }
		string password { get; }

		MjpegStream.PtrOnErrorCallback onErrorCallback { get; set; }
		MjpegStream.PtrOnDataCallback onDataCallback { get; set; }

		/// <summary>   Dequeue frame or null. </summary>
		/// <returns>   The frame bytes, or null. </returns>
		byte[] DequeueFrame();

		/// <summary>   Peek the frame or null </summary>
		/// <returns>   The frame bytes, or null. </returns>
		byte[] PeekFrame();

		/// <summary>   Delete all frames. </summary>
		void DeleteAllFrames();

		/// <summary>   Dumps this object to a string </summary>
		/// <returns>   A string. </returns>
		string Dump();
	}
}
