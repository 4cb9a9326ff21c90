// Stand-ins for SDK namespaces that src/ files import: Facebook and Facebook.MiniJSON (Facebook
// SDK), Email, com.QH.APPlatform.SDK (a store's account SDK), Holoville.HOTween and
// Holoville.HOTween.Core (tweening) are only named in `using` lines, so each holds one small
// internal type.
// Plain stand-ins written from the callers in src/.
namespace Facebook { internal static class FacebookStandIn { } }
namespace Facebook.MiniJSON { internal static class FacebookMiniJsonStandIn { } }
namespace Email { internal static class EmailStandIn { } }
namespace com.QH.APPlatform.SDK { internal static class APPlatformStandIn { } }
namespace Holoville.HOTween { internal static class HOTweenStandIn { } }
namespace Holoville.HOTween.Core { internal static class HOTweenCoreStandIn { } }
