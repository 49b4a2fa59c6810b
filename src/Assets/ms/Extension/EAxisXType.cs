/*
 * Lists the time spans an X axis can be laid out in, plus Unknown.
 */
using UnityEngine;
using static syvelin.Eden.SceneGraph;

namespace Assets.ms.Extension
{
    public enum  EAxisXType
    {
        Daily,
        Weekly,
        Monthly,
        Annual,
        Unknown
    }
}
