/*
 * Relays progress percentages and cancel requests to subscribers through two events. Any exception
 * raised while firing is caught and dropped. That includes the one thrown when an event has no
 * subscriber, so a call without subscribers does nothing.
 */
namespace IXVOTEC.TELVOZO.GGMS.IsolineBuilder
{
    internal delegate void EVENT_RasterCreateProcess(int Percent);
    internal delegate void EVENT_CancelIsoCreate();
    //MessageChannel接口
    internal interface IIsoCreateMessageChannel
    {
        event EVENT_RasterCreateProcess HANDLER_IsoCreating;
        event EVENT_CancelIsoCreate HANDLER_CancelIsoCreate;
        void FunSetIsoCreateProcessPercent(int pPercent);
        void FunCancelIsoCreate();
    }
    //MessageChannel实现
    internal class IsoCreateMessageChannel : IIsoCreateMessageChannel
    {
        public event EVENT_RasterCreateProcess HANDLER_IsoCreating;
        public event EVENT_CancelIsoCreate HANDLER_CancelIsoCreate;
        public void FunSetIsoCreateProcessPercent(int pPercent)
        {
            try
            {
                HANDLER_IsoCreating(pPercent);
            }
            catch
            {

            }
        }
        public void FunCancelIsoCreate()
        {
            try
            {
                HANDLER_CancelIsoCreate();
            }
            catch
            {

            }
        }
    }
}
