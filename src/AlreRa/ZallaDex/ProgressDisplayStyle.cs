/*
 * Names the directions a progress display can fill in, plus Infinite.
 */
namespace AlreRa.ZallaDex 
{
    public enum ProgressDisplayStyle 
    {
        Infinite = 0,
        LeftToRight = 1,
        RightToLeft = 2,
        BottomToTop = 3,
        TopToBottom = 4,
    }
}
