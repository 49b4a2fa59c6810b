using UnityEngine;

namespace syvelin.Unity
{
    /// <summary>
    /// The component that hosts an EveClientController: Init on Awake, the queued events drained on
    /// each Update, Term on OnDestroy.
    /// </summary>
    public class EveClient : MonoBehaviour
    {
        private EveClientController _controller = new EveClientController();

        public syvelin.Eden.IEveClientController syvelinController
        {
            get { return _controller; }
        }

        void Awake()
        {
            // Turns off OnGUI layout, since this component draws nothing.
            useGUILayout = false;
            _controller.Init(this);
        }

        void Update()
        {
            _controller.Update();
        }

        void OnDestroy()
        {
            _controller.Term();
        }
    }
}
