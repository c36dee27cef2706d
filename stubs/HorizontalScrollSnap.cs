// Stand-in for the UI extension package's HorizontalScrollSnap: it holds the screen that the
// scroller opens on.
namespace UnityEngine.UI.Extensions
{
    public class HorizontalScrollSnap : MonoBehaviour
    {
        public int StartingScreen;
    }
}
