/*
 * Signature for an upload callback that takes an integer status and a done flag.
 */
using UnityEngine;

public delegate void UploadFileDelegate(int status, bool isDone);
