/*
 * Severity of an alert, from None through Normal and Warning to Error.
 */
namespace jalnemex.strategy.alerts
{
    public enum AlertType
    {
        None,
        Normal,
        Warning,
        Error
    }
}
