using System;
using System.Threading;

namespace Assets.ms.Models.EveTimer
{
    /// <summary>
    /// Repeating timer: after Start, onTimerElapsed is raised every interval (on a pool thread)
    /// until Stop. A zero interval fires once. Term releases it.
    /// </summary>
    public class msTimer
    {
        private readonly TimeSpan _interval;
        private readonly Timer _timer;

        public event msTimerEvent onTimerElapsed;

        public msTimer(TimeSpan interval)
        {
            _interval = interval;
            _timer = new Timer(state =>
            {
                msTimerEvent handler = onTimerElapsed;
                if (handler != null) handler();
            }, null, Timeout.Infinite, Timeout.Infinite);
        }

        public void Start()
        {
            _timer.Change(_interval, _interval);
        }

        public void Stop()
        {
            _timer.Change(Timeout.Infinite, Timeout.Infinite);
        }

        public void Term()
        {
            _timer.Dispose();
            onTimerElapsed = null;
        }
    }
}
