/*
 * Achievement kinds, where the index selects a SaveData entry and the name a key.
 */
namespace Belderix.Achievements
{
    public enum Type
    {
        GlassEye,
        HeadHunter,
        MarksMan,
        SharpShooter,
        Assault,
        ShockTrooper,
        ProfessionalKiller,
        LoneWolf
    }
}
