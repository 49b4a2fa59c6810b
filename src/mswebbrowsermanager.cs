/*
 * Declares callback types for web page manager events, one with no arguments and one carrying a
 * web view message.
 */
using UnityEngine;
using syvelin;
    
public delegate void webPageManagerEvent();
public delegate void webPageManagerMessageEvent(UniWebViewMessage message);
