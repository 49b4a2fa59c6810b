/*
 * Video stream contract with a loader, a background image, and a url and format to play. Start and
 * Stop run the stream. Callbacks report the start and the first frame, the latter with a float
 * progress.
 */
using UnityEngine;

public delegate void syvelinVideoStreamOnStartCallback		(syvelinIGui3dVideoStreamController sender);
public delegate void syvelinVideoStreamOnFirstFrameCallback	(syvelinIGui3dVideoStreamController sender, float progress);

public interface syvelinIGui3dVideoStreamController : syvelinIGui3dBaseController
{
	#region PROPERTIES
	syvelinIGui3dLoaderProController  	loader				{ get;  }
	syvelinIGui3dBackgroundController	image				{ get;  }
	string							url					{ get; set; }
	string							format					{ get; set; }
	#endregion
	 
	#region CALLBACKS
	syvelinVideoStreamOnStartCallback		onStart				{ get; set; }
	syvelinVideoStreamOnFirstFrameCallback	onFirstFrameCallback	{ get; set; }
	#endregion

	void								Start		();
	void								Stop		();
}
