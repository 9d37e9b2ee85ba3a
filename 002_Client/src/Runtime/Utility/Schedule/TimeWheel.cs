using System;

namespace ElsaFen
{
    internal class TimeWheel : Singleton<TimeWheel>
    {
        public TimeWheel()
        {
            timingWheel = new TimingWheelChild(3, 50);
        }

        private TimingWheelChild timingWheel;


        private void UpdateTimingWheel()
        {

        }

        public TimingWheelCancelledToken Subscribe(long time, ITimingWheelExecuted executed)
        {
            TimingWheelTaskData taskData = new TimingWheelTaskData(time, new TimingWheelCancelledToken(), executed);
            return taskData.cancelledToken;
        }

        public TimingWheelCancelledToken Subscribe(long time, Action action)
        {
            return Subscribe(time, new SimpleTimingWheelExecuted(action));
        }

        public TimingWheelCancelledToken Subscribe<T>(long time, Action<T> action, T args)
        {
            return Subscribe(time, new SimpleTimingWheelExecuted(() =>
            {
                action(args);
            }));
        }

        public sealed class TimingWheelCancelledToken : IDisposable
        {
            public void Dispose()
            {
            }
        }

        private class TimingWheelTaskData
        {
            public TimingWheelCancelledToken cancelledToken { get; }
            public TimingWheelTaskData(long time, TimingWheelCancelledToken token, ITimingWheelExecuted executed)
            {

            }
        }
        public interface ITimingWheelExecuted : IDisposable
        {

            void Execut();

        }
        private class SimpleTimingWheelExecuted : ITimingWheelExecuted
        {
            private Action callback;
            public SimpleTimingWheelExecuted(Action action)
            {
                callback = action;
            }
            public void Dispose()
            {
                callback = null;
            }

            public void Execut()
            {
                callback?.Invoke();
            }
        }

        private class TimingWheelChild : IDisposable
        {
            public TimingWheelChild(int index, int size)
            {

            }

            public void Dispose()
            {
            }
        }
    }
}
