/*
 * Plain data holder pairing a display name with a link string.
 */
namespace DORLATO.DashBoard.Client
{
    public class ApplicationLink
    {
        public string Name { get; set; }
        public string Link { get; set; }

        public ApplicationLink() {}
    }
}
