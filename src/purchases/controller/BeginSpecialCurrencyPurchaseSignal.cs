/*
 * Declares a parameterless signal and generic versions with one to four payload types, so the same
 * signal name can be bound with different payloads.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.purchases.controller
{
    public class BeginSpecialCurrencyPurchaseSignal : Signal
    {
    }

    public class BeginSpecialCurrencyPurchaseSignal<T> : Signal<T>
    {
    }

    public class BeginSpecialCurrencyPurchaseSignal<T, U> : Signal<T, U>
    {
    }

    public class BeginSpecialCurrencyPurchaseSignal<T, U, V> : Signal<T, U, V>
    {
    }

    public class BeginSpecialCurrencyPurchaseSignal<T, U, V, W> : Signal<T, U, V, W>
    {
    }
}
