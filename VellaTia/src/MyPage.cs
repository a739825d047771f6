/*
 * Declares what a page type must implement: page(), which returns a MyPage, and
 * Reload_MultiLanguage.
 */
using VellaTia.PowerSwitcher;

namespace VellaTia
{
    public interface MyPage
    {
        MyPage page();
        void Reload_MultiLanguage();
    }
}
