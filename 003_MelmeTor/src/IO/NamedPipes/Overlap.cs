using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace MelmeTor.IO.NamedPipes
{
    /// <summary>
    /// An OVERLAPPED structure in unmanaged memory, so it stays at one address for the whole
    /// overlapped call, with a manual-reset event that the system signals when the call ends.
    /// NativeOverlap is the pointer handed to Kernel32 calls such as ConnectNamedPipe.
    /// </summary>
    public sealed class Overlap : IDisposable
    {
        private ManualResetEvent waitEvent = new ManualResetEvent(false);
        private IntPtr nativeOverlap;

        public Overlap()
        {
            nativeOverlap = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(NativeOverlapped)));
            var overlapped = new NativeOverlapped { EventHandle = waitEvent.SafeWaitHandle.DangerousGetHandle() };
            Marshal.StructureToPtr(overlapped, nativeOverlap, false);
        }

        ~Overlap()
        {
            FreeNative();
        }

        public WaitHandle Event
        {
            get { return waitEvent; }
        }

        public IntPtr NativeOverlap
        {
            get
            {
                if (nativeOverlap == IntPtr.Zero) throw new ObjectDisposedException("Overlap");
                return nativeOverlap;
            }
        }

        public void Dispose()
        {
            FreeNative();
            if (waitEvent != null)
            {
                waitEvent.Dispose();
                waitEvent = null;
            }
            GC.SuppressFinalize(this);
        }

        private void FreeNative()
        {
            if (nativeOverlap != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(nativeOverlap);
                nativeOverlap = IntPtr.Zero;
            }
        }
    }
}
