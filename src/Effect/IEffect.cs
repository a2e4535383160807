/*
 * Declares the stop, pause, resume and per-frame update calls of an effect.
 */
namespace BraraNex.Effect
{
    interface IEffect
    {
        void Stop();
        void Pause();
        void Resume();
        void Update();
    }
}
