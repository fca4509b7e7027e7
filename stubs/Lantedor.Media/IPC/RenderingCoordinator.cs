// Stand-in (host): the pipe between a decoding player and the renderer of the process that shows its frames.
// Coordinators opened with the same pipe name are joined in process: the client's RenderNextFrame reaches the
// receiving side as RenderNextFrameNeededWithTime, and both share whether the renderer is ready.
using System;
using System.Collections.Generic;

namespace Lantedor.Media.IPC
{
    public enum InterProcessCoordinationPipeDirection
    {
        Client,
        Receiving,
    }

    public enum RenderingCoordinatorType
    {
        Pipe,
    }

    public class OutOfProcessComponentsConfiguration
    {
        public static OutOfProcessComponentsConfiguration Default { get; } = new OutOfProcessComponentsConfiguration();

        public RenderingCoordinatorType RenderingCoordinatorType { get; set; }
    }

    public class FrameTimeEventArgs : EventArgs
    {
        public FrameTimeEventArgs(DateTime frameTime) { FrameTime = frameTime; }
        public DateTime FrameTime { get; private set; }
    }

    public interface IRenderingCoordinator : IDisposable
    {
        event EventHandler<FrameTimeEventArgs> RenderNextFrameNeededWithTime;
        bool IsReadyToRender { get; set; }
        void RenderNextFrame(DateTime frameTime);
    }

    public static class RenderingCoordinatorBuilder
    {
        private static readonly Dictionary<string, Pipe> s_pipes = new Dictionary<string, Pipe>();

        public static IRenderingCoordinator GetCoordinator(InterProcessCoordinationPipeDirection direction, RenderingCoordinatorType type, string pipeName, bool isReadyToRender)
        {
            lock (s_pipes)
            {
                Pipe pipe;
                if (!s_pipes.TryGetValue(pipeName, out pipe))
                {
                    pipe = new Pipe { IsReadyToRender = isReadyToRender };
                    s_pipes.Add(pipeName, pipe);
                }
                return new Coordinator(pipe, direction);
            }
        }

        private class Pipe
        {
            public bool IsReadyToRender;
            public event EventHandler<FrameTimeEventArgs> FrameSent;
            public void Send(object sender, DateTime frameTime) { FrameSent?.Invoke(sender, new FrameTimeEventArgs(frameTime)); }
        }

        private class Coordinator : IRenderingCoordinator
        {
            private readonly Pipe m_pipe;

            public Coordinator(Pipe pipe, InterProcessCoordinationPipeDirection direction)
            {
                m_pipe = pipe;
                if (direction == InterProcessCoordinationPipeDirection.Receiving)
                    m_pipe.FrameSent += OnFrameSent;
            }

            public event EventHandler<FrameTimeEventArgs> RenderNextFrameNeededWithTime;

            public bool IsReadyToRender
            {
                get { return m_pipe.IsReadyToRender; }
                set { m_pipe.IsReadyToRender = value; }
            }

            public void RenderNextFrame(DateTime frameTime)
            {
                m_pipe.Send(this, frameTime);
            }

            public void Dispose()
            {
                m_pipe.FrameSent -= OnFrameSent;
            }

            private void OnFrameSent(object sender, FrameTimeEventArgs e)
            {
                RenderNextFrameNeededWithTime?.Invoke(this, e);
            }
        }
    }
}
