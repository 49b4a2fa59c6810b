/// <summary>
/// Remote control events. The first three carry a source id with an option, a navigator command, or
/// a keypad number and its pad side. The others cover building and destroying a list view and
/// button presses.
/// </summary>
public delegate void syvelinGui3dEveRemoteControlProEvent(syvelinIGui3dEveRemoteControlProController sender, int sourceID, int optionID);

public delegate void syvelinGui3dEveRemoteControlNavigatorProEvent(syvelinIGui3dEveRemoteControlProController sender, int sourceID, ENavigatorCommand eCommand);

public delegate void syvelinGui3dEveRemoteControlNumericPadProEvent(syvelinIGui3dEveRemoteControlProController sender, int sourceID, int number, EKeyPadType eKeyPad);

/// <summary>
/// Passes a list model, an index and an x size for the list view.
/// </summary>
public delegate void syvelinGui3dEveRemoteControlBuilListViewProEvent(syvelinIGui3dEveRemoteControlProController sender, ListViewModel listViewModel, int index, float xSize);

public delegate void syvelinGui3dEveRemoteControlDestroyListViewProEvent(syvelinIGui3dEveRemoteControlProController sender);

public delegate void syvelinGui3dEveRemoteControlButtonProEvent(syvelinIGui3dEveRemoteControlButtonProController sender);
