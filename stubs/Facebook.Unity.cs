// Stand-in for the Facebook SDK: only the name of the share result is used.
namespace Facebook.Unity
{
    public interface IShareResult { }
}
