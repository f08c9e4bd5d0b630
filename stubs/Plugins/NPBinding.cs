// Stand-in for the Voxel Busters Native Plugins entry points: NPBinding hands out the billing,
// game-services and notification stand-ins, and NPSettings holds the game's plug-in settings,
// which the scene fills.
using System.Collections.Generic;

namespace VoxelBusters.NativePlugins
{
    public static class NPBinding
    {
        public static Billing Billing { get; } = new Billing ();
        public static GameService GameServices { get; } = new GameService ();
        public static NotificationService NotificationService { get; } = new NotificationService ();
    }

    public static class NPSettings
    {
        public static BillingSettings Billing { get; } = new BillingSettings ();
        public static GameServicesSettings GameServices { get; } = new GameServicesSettings ();
    }

    public class BillingSettings
    {
        /// <summary>
        /// The store's products; IAPController buys the first one.
        /// </summary>
        public BillingProduct[] Products { get; set; } = new BillingProduct[0];
    }

    public class GameServicesSettings
    {
        /// <summary>
        /// Steps to complete each achievement, by global identifier; an achievement not listed takes 1.
        /// </summary>
        public Dictionary<string, int> AchievementSteps { get; set; } = new Dictionary<string, int> ();
    }
}
