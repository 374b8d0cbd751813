/*
 * Declares six trigger kinds, numbered from zero in listed order.
 */
namespace MoneyRunner
{
    public enum EventTrigger
    {
        touch,
        jumpOnIt,
        time,
        crawl,
        goInView,
        always
    }
}
