// Stand-in for GUI Animator (asset store): the game imports its namespace but uses none of its members, so
// the namespace is all there is.
namespace GUIAnimator
{
    static class NamespaceOnly
    {
    }
}
