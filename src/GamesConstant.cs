// Values that the game's scenes share: the level being played, how many levels there are, and
// the vehicle that next() unlocks.
public class GamesConstant
{
    public static int currentlevel = 0;
    public static int totalcapturelevel = 22;
    public static int vehicleselection = 0;
}
