// The app's resource ids, as Xamarin.Android generates them from Resources/ (one per name the code uses).
namespace WingsSavior
{
    public partial class Resource
    {
        public partial class Drawable
        {
            public const int explosionPlayer = 0x7f080000;
            public const int hitPlayer = 0x7f080001;
            public const int impactoCrack = 0x7f080002;
            public const int impactoIce = 0x7f080003;
            public const int impactoLiquid = 0x7f080004;
            public const int muertePlaCrack = 0x7f080005;
            public const int muertePlaIce = 0x7f080006;
            public const int muertePlaLiquid = 0x7f080007;
        }

        public partial class Id
        {
            public const int GameView = 0x7f090000;
        }

        public partial class Layout
        {
            public const int activity_main = 0x7f0b0000;
        }

        public partial class Raw
        {
            public const int _1 = 0x7f0f0000;
            public const int _2 = 0x7f0f0001;
            public const int _3 = 0x7f0f0002;
            public const int _4 = 0x7f0f0003;
            public const int _5 = 0x7f0f0004;
            public const int _6 = 0x7f0f0005;
            public const int actionSound = 0x7f0f0006;
            public const int awesome = 0x7f0f0007;
            public const int background_boss = 0x7f0f0008;
            public const int background_end = 0x7f0f0009;
            public const int background_how_to_play = 0x7f0f000a;
            public const int background_intro = 0x7f0f000b;
            public const int background_layer_1 = 0x7f0f000c;
            public const int background_layer_2 = 0x7f0f000d;
            public const int background_level_6 = 0x7f0f000e;
            public const int background_main_1 = 0x7f0f000f;
            public const int background_main_2 = 0x7f0f0010;
            public const int background_main_3 = 0x7f0f0011;
            public const int background_map = 0x7f0f0012;
            public const int background_menu = 0x7f0f0013;
            public const int background_records = 0x7f0f0014;
            public const int background_selection = 0x7f0f0015;
            public const int blue_special = 0x7f0f0016;
            public const int bossdeath = 0x7f0f0017;
            public const int bosslaugh = 0x7f0f0018;
            public const int Button = 0x7f0f0019;
            public const int buttonSound = 0x7f0f001a;
            public const int check_point = 0x7f0f001b;
            public const int civil_blue_cabin = 0x7f0f001c;
            public const int civil_red_cabin = 0x7f0f001d;
            public const int civil_yellow_cabin = 0x7f0f001e;
            public const int coinGet = 0x7f0f001f;
            public const int comeon_blue = 0x7f0f0020;
            public const int comeon_red = 0x7f0f0021;
            public const int comeon_yellow = 0x7f0f0022;
            public const int destroyit = 0x7f0f0023;
            public const int doorkey_sound = 0x7f0f0024;
            public const int enter_cabin = 0x7f0f0025;
            public const int enter_special = 0x7f0f0026;
            public const int exit_cabin = 0x7f0f0027;
            public const int Explosion1 = 0x7f0f0028;
            public const int Explosion2 = 0x7f0f0029;
            public const int Explosion3 = 0x7f0f002a;
            public const int explosionSimple = 0x7f0f002b;
            public const int fail_coin = 0x7f0f002c;
            public const int fail_final = 0x7f0f002d;
            public const int finalpolice = 0x7f0f002e;
            public const int flyby = 0x7f0f002f;
            public const int gameOverSound = 0x7f0f0030;
            public const int gamers = 0x7f0f0031;
            public const int good = 0x7f0f0032;
            public const int intro = 0x7f0f0033;
            public const int IntroSong = 0x7f0f0034;
            public const int LaserEffect1 = 0x7f0f0035;
            public const int LaserEffect2 = 0x7f0f0036;
            public const int LaserEffect3 = 0x7f0f0037;
            public const int Menu = 0x7f0f0038;
            public const int mission = 0x7f0f0039;
            public const int mouse = 0x7f0f003a;
            public const int Musica_CinematicAction = 0x7f0f003b;
            public const int Musica_Ending = 0x7f0f003c;
            public const int pantallaprincipal = 0x7f0f003d;
            public const int playin_1 = 0x7f0f003e;
            public const int playin_2 = 0x7f0f003f;
            public const int playin_3 = 0x7f0f0040;
            public const int playin_4 = 0x7f0f0041;
            public const int playin_5 = 0x7f0f0042;
            public const int playin_6 = 0x7f0f0043;
            public const int power_up = 0x7f0f0044;
            public const int presents_dela = 0x7f0f0045;
            public const int punch_07 = 0x7f0f0046;
            public const int rank_up = 0x7f0f0047;
            public const int records = 0x7f0f0048;
            public const int red_special = 0x7f0f0049;
            public const int reload = 0x7f0f004a;
            public const int reload_sound = 0x7f0f004b;
            public const int resonance_10secs = 0x7f0f004c;
            public const int road_to_the_moon_20secs = 0x7f0f004d;
            public const int SilbidoEffect = 0x7f0f004e;
            public const int Sonido_Button = 0x7f0f004f;
            public const int Sonido_Clash = 0x7f0f0050;
            public const int Sonido_ClearSound = 0x7f0f0051;
            public const int Sonido_Danger = 0x7f0f0052;
            public const int Sonido_Explosion = 0x7f0f0053;
            public const int Sonido_StageCleared = 0x7f0f0054;
            public const int Sonido_Yeah = 0x7f0f0055;
            public const int start = 0x7f0f0056;
            public const int Start_Records = 0x7f0f0057;
            public const int super = 0x7f0f0058;
            public const int swipe = 0x7f0f0059;
            public const int tapA = 0x7f0f005a;
            public const int yeah_blue = 0x7f0f005b;
            public const int yeah_red = 0x7f0f005c;
            public const int yeah_yellow = 0x7f0f005d;
            public const int yellow_special = 0x7f0f005e;
        }

        public partial class String
        {
            public const int admob_app_id = 0x7f100000;
            public const int app_name = 0x7f100001;
            public const int banner_ad_unit_id = 0x7f100002;
        }
    }
}
