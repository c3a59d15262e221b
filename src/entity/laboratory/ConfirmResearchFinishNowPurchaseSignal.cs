using strange.extensions.signal.impl;

namespace jalnemex.strategy.entity.laboratory
{
    public class ConfirmResearchFinishNowPurchaseSignal : Signal
    {}
}
