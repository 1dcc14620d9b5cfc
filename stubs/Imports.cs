// Stand-ins for two plugins the scripts only import (Facebook's MiniJSON, Simple Android Notifications):
// nothing of them is used, so each is an empty namespace.
namespace Facebook.MiniJSON {
}

namespace Assets.SimpleAndroidNotifications {
}
