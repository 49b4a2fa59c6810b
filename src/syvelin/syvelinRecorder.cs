using syvelin.Eden;

namespace syvelin
{
    /// <summary>
    /// The scene recorder of the plant view: SceneRecorder addressed by numeric parameter ids.
    /// ToLogicString gives the "remotescenario_set" args
    /// {"records":[{"pid":"uid","value":"v","ms_duration":"0"},...,{"playMode":"0"}]}.
    /// </summary>
    public class syvelinRecorder : SceneRecorder, syvelinIRecorder
    {
        uint syvelinIRecorder.pid
        {
            get { uint uid; return uint.TryParse(pid, out uid) ? uid : 0; }
        }

        public void Start(uint uid)
        {
            Start(uid.ToString());
        }

        public void Add(uint uid, string strValue)
        {
            Add(uid.ToString(), strValue);
        }

        public string ToLogicString()
        {
            return ToLogicString(false);
        }
    }
}
