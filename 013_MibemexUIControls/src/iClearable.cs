/*
 * Single-method contract so callers can invoke clearem on any implementer.
 */
namespace Mibemex.UIControls
{
    public interface iClearable
    {
        void clearem();
    }
}
