/*
 * Lists eleven weapon kinds, numbered 0 to 10 in declaration order, from laser to blind.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;
using Renderer;
using Microsoft.Xna.Framework.Graphics;
namespace Screens
{
    public enum WeaponTypes
    {
        WEAP_LASER = 0,
        WEAP_MEDIC,
        WEAP_LIGHTNING,
        WEAP_MORTAR,
        WEAP_EXPLOSIVE,
        WEAP_FIRE,
        WEAP_PUNCTURE,
        WEAP_PUSH,
        WEAP_STICKY,
        WEAP_CHARGER,
        WEAP_BLIND
    };
}
