// Stand-in of the TaurusX ad SDK's AdPosition: where a banner or native ad view sits.
namespace TaurusXAdSdk.Api
{
    public enum AdPosition
    {
        Top,
        Bottom,
        Center
    }
}
