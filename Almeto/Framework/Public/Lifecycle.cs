using System;

namespace Almeto.Framework.Public
{
    /// <summary>
    /// Called by the host once every injection is done.
    /// </summary>
    public interface IInitializable
    {
        bool Initialize();
    }

    public delegate void Disposing();

    /// <summary>
    /// An object that tells its owners when it is being disposed.
    /// </summary>
    public interface IDisposingEvent : IDisposable
    {
        event Disposing DisposingEvent;
    }

    public interface INotifiedDisposable : IDisposable
    {
        event Disposing DisposingEvent;
    }

    /// <summary>
    /// Receives the XML request that an outside process sent to its listener name.
    /// </summary>
    public interface IIpcListener
    {
        void Receive(string data);
    }
}
