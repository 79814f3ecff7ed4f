/*
 * Holds the attribution text for the music, sound effects, graphics and code used, along with
 * their sources and licence terms, as one static string.
 */
using UnityEngine;

/// <summary>
/// The class has no methods. Its text is read through the static field, so no instance or scene
/// object is needed.
/// </summary>
public class LicensedWorks : MonoBehaviour
{
    /// <summary>
    /// In a verbatim string, line breaks and leading spaces and tabs stay in the value, and
    /// backslashes are literal. The quoted words inside use single quotes because a double quote
    /// would end the string.
    /// </summary>
    public static string licensedWorks = @"
    Music:
    This Is Now by Alex Carter, via the Unity Asset Store
    Morning Dreams by Sam Rivers, via the Unity Asset Store
    With love from Vertex Studio (2) by Vertex Studio, via the Unity Asset Store
    With love from Vertex Studio (21) by Vertex Studio, via the Unity Asset Store
    With love from Vertex Studio (22) by Vertex Studio, via the Unity Asset Store
    With love from Vertex Studio (20) by Vertex Studio, via the Unity Asset Store
    With love from Vertex Studio (30) by Vertex Studio, via the Unity Asset Store
    With love from Vertex Studio (41) by Vertex Studio, via the Unity Asset Store
    Zouk - Caribbean Music - Marimba & Steel Drum by TuneMaker1, via Pixabay.com https://pixabay.com/users/1000001/?tab=music&order=downloads&pagi=1
    En La Playa - Trinidad and Tobago Soca by TuneMaker1, via Pixabay.com https://pixabay.com/users/1000001/?tab=music&order=downloads&pagi=1
	Son Montuno - Cuban Piano Music by TuneMaker1 by TuneMaker1, via Pixabay.com https://pixabay.com/users/1000001/?tab=music&order=downloads&pagi=1
	Kalimba Beach Party Music by TuneMaker1, via Pixabay.com https://pixabay.com/users/1000001/?tab=music&order=downloads&pagi=1
	Reggae Reggae by TuneMaker1, via Pixabay.com https://pixabay.com/users/1000001/?tab=music&order=downloads&pagi=1
    Various songs from Ovani Sound https://ovanisound.com/
    SoundFX:
    Many sound effects from Universal SoundFX by Imphenzia AB http://www.universalsoundfx.com
	Thunder Sound FX Recorded by Ben Moore http://soundbible.com/2053-Thunder-Sound-FX.html under CC Attribution 3.0 http://creativecommons.org/licenses/by/3.0/
    Bird in the Rain Recorded by Tom Hale http://soundbible.com/2006-Bird-In-Rain.html under CC Attribution 3.0 http://creativecommons.org/licenses/by/3.0/
    Women Singing by SongBird7 https://freesound.org/people/SongBird7/sounds/26722/ under CC Attribution 3.0 https://creativecommons.org/licenses/by/3.0/
    Wind, Synthesized, A.wav by WindRecorder https://freesound.org/people/WindRecorder/sounds/376415/ under CC Attribution 3.0 https://creativecommons.org/licenses/by/3.0/
    DO YOU SEE THE LIGHT!? by TrailSounds https://freesound.org/people/TrailSounds/sounds/424964/ under Creative Commons Zero https://creativecommons.org/publicdomain/zero/1.0/
	Various sound effects from Ovani Sound https://ovanisound.com/
    Graphics:
    Customizable Pixel Art Character Kit by WWW.MIDAEM.COM, via the Unity Asset Store
    2D Hand Painted - Dungeon Tileset by Chris Walker, artist1@mail.example, via the Unity Asset Store
    2D Hand Painted - Grassland Tileset by Chris Walker, artist1@mail.example, via the Unity Asset Store
    2D Hand Painted - Town by Chris Walker, artist1@mail.example, via the Unity Asset Store
    2D Hand Painted - Town Interior by Chris Walker, artist1@mail.example, via the Unity Asset Store
    2D Isometric Objects by Nina Petrova, artist2@mail.example, via the Unity Asset Store
    Assassin & Viking - 4 Directional Sprites by Lee Park, via the Unity Asset Store
    Breeze icons copyright KDE and licenced under the GNU LGPL version 3 or later https://www.kde.org/products/frameworks/breeze-icons
    Gift Box image by https://openclipart.org/detail/75775/gift-box under https://openclipart.org/unlimited-commercial-use-clipart
    'Krunch' monster image by https://openclipart.org/detail/20188/cartoon-monster-red under Creative Commons Zero https://creativecommons.org/publicdomain/zero/1.0/
    Blood Splatter image by RedInk at https://en.wikipedia.org/wiki/File:Blood.jpg under Creative Commons Attribution 3.0 Unported https://creativecommons.org/licenses/by/3.0/deed.en
    Maple Leaf image by Paul Novak at http://www.publicdomainpictures.net/view-image.php?image=359&picture=maple-leaf under Public Domain http://creativecommons.org/publicdomain/zero/1.0/
    Crown Icon by ClkerFreeVectorImages at https://pixabay.com/en/crown-golden-royal-shining-shiny-312734/ under Public Domain http://creativecommons.org/publicdomain/zero/1.0/
    Pirate Hat by ClkerFreeVectorImages at https://pixabay.com/en/pirate-hat-skull-crossbones-309058/ under Public Domain http://creativecommons.org/publicdomain/zero/1.0/
    Isometric Create by CrateArtist at https://openclipart.org/detail/62827/isometric-wooden-crate under Create Commons Zero http://creativecommons.org/publicdomain/zero/1.0/
    Knife Icon by BladeDraw at https://openclipart.org/detail/170862/knife under reate Commons Zero http://creativecommons.org/publicdomain/zero/1.0/
    Nefarious Skull and Crossbones Icon by SkullDraw at https://openclipart.org/detail/1011/skull-07 under reate Commons Zero http://creativecommons.org/publicdomain/zero/1.0/
    Action Torch Icon by TorchDraw at https://openclipart.org/detail/7186/generic-torch-1 under Creative Commons Zero http://creativecommons.org/publicdomain/zero/1.0/
    Bank Moneybag Icon by VectorFan at https://openclipart.org/detail/229209/crashing-money under Creative Commons Zero http://creativecommons.org/publicdomain/zero/1.0/
    Store Helment Icon by HelmDraw at https://openclipart.org/detail/224842/helmet-3 under Creative Commons Zero http://creativecommons.org/publicdomain/zero/1.0/
    Chest Icon by by ChestDraw at https://openclipart.org/detail/12028/chests under Creative Commons Zero http://creativecommons.org/publicdomain/zero/1.0/
    Chest with Gold Icon by by ChestDraw at https://openclipart.org/detail/171773/treasure-chest under Creative Commons Zero http://creativecommons.org/publicdomain/zero/1.0/
    Cross-Legged Skeleton by ClipSketcher at https://openclipart.org/detail/1258/skeleton under Creative Commons Zero http://creativecommons.org/publicdomain/zero/1.0/
    Rat by RatDraw at https://openclipart.org/detail/170022/agupig under Creative Commons Zero http://creativecommons.org/publicdomain/zero/1.0/
    Put of Gold and Gold Pile by GoldDraw at https://openclipart.org/detail/190500/pot-of-gold under Creative Commons Zero http://creativecommons.org/publicdomain/zero/1.0/
    Shovel by ToolDraw at https://openclipart.org/detail/2571/shovel under Creative Commons Zero http://creativecommons.org/publicdomain/zero/1.0/
    Crab by SeaDraw at https://openclipart.org/detail/27380/blue-crab under Creative Commons Zero http://creativecommons.org/publicdomain/zero/1.0/
    Starfish by StarDraw at https://openclipart.org/detail/184783/starfish under Creative Commons Zero http://creativecommons.org/publicdomain/zero/1.0/
    Shell by ShellDraw at https://openclipart.org/detail/23389/shell under Creative Commons Zero http://creativecommons.org/publicdomain/zero/1.0/
    Spyglass by LensDraw at https://openclipart.org/detail/28059/spyglass1 under Creative Commons Zero http://creativecommons.org/publicdomain/zero/1.0/
    Telescope by Anonymous at https://openclipart.org/detail/48121/telescope-01 under Creative Commons Zero http://creativecommons.org/publicdomain/zero/1.0/
    Feather by FeatherDraw at https://openclipart.org/detail/245341/yellow-feather Under Creative Commons Zero http://creativecommons.org/publicdomain/zero/1.0/
    Cannon by ClipSketcher at https://openclipart.org/detail/11591/cannon-2 Under Creative Commons Zero http://creativecommons.org/publicdomain/zero/1.0/
    Explosion refixed by BoomDraw at https://openclipart.org/detail/258643/explosion-refixed Under Creative Commons Zero http://creativecommons.org/publicdomain/zero/1.0/
    Boar by BoarDraw at https://openclipart.org/detail/217598/boar Under Creative Commons Zero http://creativecommons.org/publicdomain/zero/1.0/
    Blue Medal by MedalDraw at https://openclipart.org/detail/204522/medal-of-achievement-remix-blue-+-red Under Creative Commons Zero http://creativecommons.org/publicdomain/zero/1.0/
    Twemoji Copyright 2016 Dana Brooks CC-BY-4.0/MIT, Copyright 2016 Twitter, Inc. CC-BY-4.0, Copyright 2013 Kim Ford and Ray Lane MIT. MIT License https://opensource.org/licenses/MIT CC-BY-4.0 License https://creativecommons.org/licenses/by/4.0/legalcode
    Vampire by NightDraw at https://openclipart.org/detail/261343/vampire under Creative Commons Zero http://creativecommons.org/publicdomain/zero/1.0/
    Person Outline 1 by OutlineDraw at https://openclipart.org/detail/21966/person-outline-1 under Creative Commons Zero http://creativecommons.org/publicdomain/zero/1.0/
    Anatomical Heart by HeartDraw at https://openclipart.org/detail/181644/anatomical-heart under Creative Commons Zero http://creativecommons.org/publicdomain/zero/1.0/
    Grim Reaper by PenDraw at https://openclipart.org/detail/284272/grim-reaper under Creative Commons Zero http://creativecommons.org/publicdomain/zero/1.0/
    Halloween Rounded Tombstone by StoneDraw at https://openclipart.org/detail/87109/halloween-rounded-tombstone under Creative Commons Zero http://creativecommons.org/publicdomain/zero/1.0/
    Muscle Arm by ArmDraw at https://openclipart.org/detail/268169/muscle-arm under Creative Commons Zero http://creativecommons.org/publicdomain/zero/1.0/
    Head Mirror by MirrorDraw at https://openclipart.org/detail/4597/head-mirror under Creative Commons Zero http://creativecommons.org/publicdomain/zero/1.0/
    Woman Flexing Muscle by VectorFan at https://openclipart.org/detail/288961/woman-flexing-muscle under Creative Commons Zero http://creativecommons.org/publicdomain/zero/1.0/
    Grappling Hook by HelmDraw at https://openclipart.org/detail/262254/grappling-hook under Creative Commons Zero http://creativecommons.org/publicdomain/zero/1.0/
    Cartoon Bullet by BulletDraw at https://openclipart.org/detail/290975/cartoon-bullet under Creative Commons Zero http://creativecommons.org/publicdomain/zero/1.0/
    Foot by FootDraw at https://openclipart.org/detail/66679/foot under Creative Commons Zero http://creativecommons.org/publicdomain/zero/1.0/
    Bullseye by TargetDraw at https://openclipart.org/detail/184530/bullseye under Creative Commons Zero http://creativecommons.org/publicdomain/zero/1.0/
    Bomb by BombDraw at https://openclipart.org/detail/253169/bomb under Creative Commons Zero http://creativecommons.org/publicdomain/zero/1.0/
    Pointing Finger (#6) by PenDraw at https://openclipart.org/detail/298684/pointing-finger-6 under Creative Commons Zero http://creativecommons.org/publicdomain/zero/1.0/
    Onsen (#8) by PenDraw at https://openclipart.org/detail/312094/onsen-8 under Creative Commons Zero http://creativecommons.org/publicdomain/zero/1.0/
    Spy behind compuer by artist3@mail.example at https://openclipart.org/detail/288356/spy-behind-computer under Creative Commons Zero http://creativecommons.org/publicdomain/zero/1.0/
    Rowboat 2 by HelmDraw at https://openclipart.org/detail/264382/rowboat-2 under Creative Commons Zero http://creativecommons.org/publicdomain/zero/1.0/
    Wireless Signal Icon Enhanced 4 by VectorFan at https://openclipart.org/detail/245088/wireless-signal-icon-enhanced-4 under Creative Commons Zero http://creativecommons.org/publicdomain/zero/1.0/
    Wireless Signal Icon Enhanced 4 by VectorFan at https://openclipart.org/detail/245088/wireless-signal-icon-enhanced-5 under Creative Commons Zero http://creativecommons.org/publicdomain/zero/1.0/
    Code:
    MiniJSON Copyright (c) 2013 Owen Marsh Based on the JSON parser by Eric Dale
    http://techblog.procurios.nl/k/618/news/view/14605/14863/How-do-I-write-my-own-parser-for-JSON.html 
    Simplified it so that it doesn't throw exceptions
    and can be used in Unity iPhone with maximum code stripping.    
    Permission is hereby granted, free of charge, to any person obtaining
    a copy of this software and associated documentation files (the
    'Software'), to deal in the Software without restriction, including
    without limitation the rights to use, copy, modify, merge, publish,
    distribute, sublicense, and/or sell copies of the Software, and to
    permit persons to whom the Software is furnished to do so, subject to
    the following conditions:    
    The above copyright notice and this permission notice shall be
    included in all copies or substantial portions of the Software.    
    THE SOFTWARE IS PROVIDED 'AS IS', WITHOUT WARRANTY OF ANY KIND,
    EXPRESS OR IMPLIED, INCLUDING BUT NOT LIMITED TO THE WARRANTIES OF
    MERCHANTABILITY, FITNESS FOR A PARTICULAR PURPOSE AND NONINFRINGEMENT.
    IN NO EVENT SHALL THE AUTHORS OR COPYRIGHT HOLDERS BE LIABLE FOR ANY
    CLAIM, DAMAGES OR OTHER LIABILITY, WHETHER IN AN ACTION OF CONTRACT,
    TORT OR OTHERWISE, ARISING FROM, OUT OF OR IN CONNECTION WITH THE
    SOFTWARE OR THE USE OR OTHER DEALINGS IN THE SOFTWARE.";
}
