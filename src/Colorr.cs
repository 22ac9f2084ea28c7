using UnityEngine;

/// <summary>
/// The colour of each palette entry. The palette itself is declared in Game (color00Green to
/// color14NightBlueDark); Clr names the same thirty entries, light ones first, then the dark twins.
/// </summary>
public static class Colorr {

    public static Color read(Clr c) {
        switch (c) {
        case Clr.green:
            return Game.color00Green;
        case Clr.orange:
            return Game.color01Orange;
        case Clr.red:
            return Game.color02Red;
        case Clr.purple:
            return Game.color03Purple;
        case Clr.blue:
            return Game.color04Blue;
        case Clr.yellow:
            return Game.color05Yellow;
        case Clr.yavruagzi:
            return Game.color06Yavruagzi;
        case Clr.grey:
            return Game.color07Grey;
        case Clr.turquoise:
            return Game.color08Turquoise;
        case Clr.brightOrange:
            return Game.color09BrightOrange;
        case Clr.terrible:
            return Game.color10Terrible;
        case Clr.lime:
            return Game.color11Lime;
        case Clr.pink:
            return Game.color12Pink;
        case Clr.terrible2:
            return Game.color13Terrible2;
        case Clr.nightBlue:
            return Game.color14NightBlue;
        case Clr.greenDark:
            return Game.color00GreenDark;
        case Clr.orangeDark:
            return Game.color01OrangeDark;
        case Clr.redDark:
            return Game.color02RedDark;
        case Clr.purpleDark:
            return Game.color03PurpleDark;
        case Clr.blueDark:
            return Game.color04BlueDark;
        case Clr.yellowDark:
            return Game.color05YellowDark;
        case Clr.yavruagziDark:
            return Game.color06YavruagziDark;
        case Clr.greyDark:
            return Game.color07GreyDark;
        case Clr.turquoiseDark:
            return Game.color08TurquoiseDark;
        case Clr.brightOrangeDark:
            return Game.color09BrightOrangeDark;
        case Clr.terribleDark:
            return Game.color10TerribleDark;
        case Clr.limeDark:
            return Game.color11LimeDark;
        case Clr.pinkDark:
            return Game.color12PinkDark;
        case Clr.terrible2Dark:
            return Game.color13Terrible2Dark;
        case Clr.nightBlueDark:
            return Game.color14NightBlueDark;
        }
        // Every Clr value has a case above; an int cast beyond the thirty lands here.
        return Color.white;
    }
}
