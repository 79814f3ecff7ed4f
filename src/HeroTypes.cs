/*
 * Resolves a hero's appearance into Unity animator controllers and maps a numeric race ID to a
 * nationality name. Each public static method takes a sex string and one or two numeric IDs,
 * branches through nested switch statements, and calls Resources.Load on a literal asset path.
 * Every lookup is independent: nothing is cached or shared between calls, so each call performs
 * its own load and any order of calls gives the same results. Only the exact string "m" selects
 * male assets, and every other value, including null or "M", takes the female branch. Each method
 * handles out-of-range IDs differently, returning a default controller, a blank controller or
 * null.
 */
using UnityEngine;

/// <summary>
/// Every member is static and no instance state is kept, so the methods are called on the type and
/// need no component instance in a scene.
/// </summary>
public class HeroTypes : MonoBehaviour {
    private const string hairPath = "Sprites/Heroes/Hair/";
    private const string bodyPath = "Sprites/Heroes/";
    private const string eyePath = "Sprites/Heroes/Eyes/";

    /// <summary>
    /// Picks the body controller from sex and skin tone. Tones 1 through 5 map to the Skin1 to
    /// Skin5 folders under Male1 or Female1. For example, skinToneID 3 with sex "f" loads
    /// Female1/Skin3/Female1Skin3Controller. Resources.Load returns null when no asset exists at
    /// the path, and the cast then yields null. If the asset exists but is not a
    /// RuntimeAnimatorController, the explicit cast throws an InvalidCastException.
    /// </summary>
    public static RuntimeAnimatorController GetHeroAnim(string sex, int skinToneID) {
        // The tone ID selects the skin folder directly, and the sex test inside each case only
        // chooses between the Male1 and Female1 trees.
        switch (skinToneID) {
            case 1:
                // The == comparison is ordinal and case-sensitive. A null sex compares unequal
                // without throwing, so it loads the female controller.
                if (sex == "m")
                    return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Male1/Skin1/Male1Skin1Controller");
                else
                    return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Female1/Skin1/Female1Skin1Controller");

            case 2:
                if (sex == "m")
                    return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Male1/Skin2/Male1Skin2Controller");
                else
                    return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Female1/Skin2/Female1Skin2Controller");

            case 3:
                if (sex == "m")
                    return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Male1/Skin3/Male1Skin3Controller");
                else
                    return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Female1/Skin3/Female1Skin3Controller");

            case 4:
                if (sex == "m")
                    return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Male1/Skin4/Male1Skin4Controller");
                else
                    return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Female1/Skin4/Female1Skin4Controller");

            case 5:
                if (sex == "m")
                    return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Male1/Skin5/Male1Skin5Controller");
                else
                    return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Female1/Skin5/Female1Skin5Controller");

            // Any tone outside 1 to 5, including 0 or a negative value, lands here. Sex is
            // ignored, so a female hero with tone 9 gets the male skin 1 body. Unlike the eye
            // lookup, nothing is logged.
            default:
                return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Male1/Skin1/Male1Skin1Controller");
        }
    }

    /// <summary>
    /// Picks the eye controller from sex and eye colour. Colours 1 to 4 map to the MaleEyesColorN
    /// or FemaleEyesColorN folder with the same N. For example, sex "m" with eyeColor 2 loads
    /// MaleEyesColor2/MaleEyesColor2Controller. Out-of-range colours log a warning and fall back to
    /// colour 1 while keeping the requested sex.
    /// </summary>
    public static RuntimeAnimatorController GetEyesAnim(string sex, int eyeColor) {
        // Each case has the same shape: the colour ID picks the folder number, and the sex test
        // picks the Male or Female prefix.
        switch (eyeColor) {
            case 1:
                if (sex == "m")
                    return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Eyes/MaleEyesColor1/MaleEyesColor1Controller");
                else
                    return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Eyes/FemaleEyesColor1/FemaleEyesColor1Controller");

            case 2:
                if (sex == "m")
                    return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Eyes/MaleEyesColor2/MaleEyesColor2Controller");
                else
                    return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Eyes/FemaleEyesColor2/FemaleEyesColor2Controller");

            case 3:
                if (sex == "m")
                    return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Eyes/MaleEyesColor3/MaleEyesColor3Controller");
                else
                    return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Eyes/FemaleEyesColor3/FemaleEyesColor3Controller");

            case 4:
                if (sex == "m")
                    return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Eyes/MaleEyesColor4/MaleEyesColor4Controller");
                else
                    return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Eyes/FemaleEyesColor4/FemaleEyesColor4Controller");

            // This is reached for 0, negative values and anything above 4. For example, eyeColor 7
            // with sex "f" logs the warning and returns FemaleEyesColor1.
            default:
                // The message includes both inputs so a bad ID can be traced from the console. A
                // null sex is concatenated as an empty string, so logging itself does not throw.
                Debug.LogWarning("HeroTypes->GetEyesAnim: Returned default with sex: " + sex + " eyeColorID: " + eyeColor.ToString());
                // The fallback still honours sex, whereas GetHeroAnim's default does not.
                if (sex == "m")
                    return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Eyes/MaleEyesColor1/MaleEyesColor1Controller");
                else
                    return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Eyes/FemaleEyesColor1/FemaleEyesColor1Controller");
        }
    }

    /// <summary>
    /// Picks the front hair controller with a two-level switch: style first, then colour. Within
    /// one sex, the asset number is (hairStyleID - 1) * 5 + hairColorID. For example, style 3 with
    /// colour 4 gives 2 * 5 + 4 = 14, so MaleHair14 or FemaleHair14 is loaded. Styles 1 to 7 accept
    /// colours 1 to 5, and style 8 accepts only 1 and 2. An unknown colour inside a known style
    /// falls back to that style's colour 1. An unknown style returns null for "m" but a blank
    /// controller otherwise.
    /// </summary>
    public static RuntimeAnimatorController GetHairAnim(string sex, int hairStyleID, int hairColorID) {
        // Only the exact string "m" enters the male table, and the else branch serves every other
        // value.
        if (sex == "m") {
            // The outer switch fixes the block of five asset numbers, and the inner switch picks
            // one of them by colour.
            switch (hairStyleID) {
                case 1:
                    switch (hairColorID) {
                        case 1:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Male01/MaleHair1Controller");
                        case 2:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Male02/MaleHair2Controller");
                        case 3:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Male03/MaleHair3Controller");
                        case 4:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Male04/MaleHair4Controller");
                        case 5:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Male05/MaleHair5Controller");

                        // An unknown colour such as 0 or 6 falls back to the first colour of this
                        // style (number 1) rather than failing. Each later style repeats this with
                        // its own first number.
                        default:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Male01/MaleHair1Controller");
                    }

                // Style 2 covers numbers 6 to 10. For example, colour 5 gives 1 * 5 + 5 = 10, so
                // MaleHair10 is loaded.
                case 2:
                    switch (hairColorID) {
                        case 1:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Male06/MaleHair6Controller");
                        case 2:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Male07/MaleHair7Controller");
                        case 3:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Male08/MaleHair8Controller");
                        case 4:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Male09/MaleHair9Controller");
                        case 5:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Male10/MaleHair10Controller");

                        default:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Male06/MaleHair6Controller");
                    }

                // Style 3 covers numbers 11 to 15 using the same formula.
                case 3:
                    switch (hairColorID) {
                        case 1:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Male11/MaleHair11Controller");
                        case 2:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Male12/MaleHair12Controller");
                        case 3:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Male13/MaleHair13Controller");
                        case 4:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Male14/MaleHair14Controller");
                        case 5:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Male15/MaleHair15Controller");

                        default:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Male11/MaleHair11Controller");
                    }

                case 4:
                    switch (hairColorID) {
                        case 1:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Male16/MaleHair16Controller");
                        case 2:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Male17/MaleHair17Controller");
                        case 3:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Male18/MaleHair18Controller");
                        case 4:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Male19/MaleHair19Controller");
                        case 5:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Male20/MaleHair20Controller");

                        default:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Male16/MaleHair16Controller");
                    }

                case 5:
                    switch (hairColorID) {
                        case 1:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Male21/MaleHair21Controller");
                        case 2:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Male22/MaleHair22Controller");
                        case 3:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Male23/MaleHair23Controller");
                        case 4:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Male24/MaleHair24Controller");
                        case 5:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Male25/MaleHair25Controller");

                        default:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Male21/MaleHair21Controller");
                    }

                // Style 6 covers numbers 26 to 30. Female style 6 also has a back layer in
                // GetHairBackAnim, but male style 6 does not.
                case 6:
                    switch (hairColorID) {
                        case 1:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Male26/MaleHair26Controller");
                        case 2:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Male27/MaleHair27Controller");
                        case 3:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Male28/MaleHair28Controller");
                        case 4:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Male29/MaleHair29Controller");
                        case 5:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Male30/MaleHair30Controller");

                        default:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Male26/MaleHair26Controller");
                    }

                // Style 7 covers numbers 31 to 35. This is the only male style that
                // GetHairBackAnim pairs with a back-layer controller.
                case 7:
                    switch (hairColorID) {
                        case 1:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Male31/MaleHair31Controller");
                        case 2:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Male32/MaleHair32Controller");
                        case 3:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Male33/MaleHair33Controller");
                        case 4:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Male34/MaleHair34Controller");
                        case 5:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Male35/MaleHair35Controller");

                        default:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Male31/MaleHair31Controller");
                    }

                // Style 8 defines only two colours, 36 and 37. Colours 3, 4 and 5, which are valid
                // for other styles, fall to the default here and load number 36.
                case 8:
                    switch (hairColorID) {
                        case 1:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Male36/MaleHair36Controller");
                        case 2:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Male37/MaleHair37Controller");

                        default:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Male36/MaleHair36Controller");
                    }

                // For male heroes, an unknown style such as 0 or 9 returns null instead of a
                // controller. Callers of the male path therefore receive null where the female
                // path would give the blank controller.
                default:
                    return null;
            }
        }

        else {
            // The female table uses the same style-and-colour numbering as the male one, with
            // FemaleHairN assets in FemaleNN folders.
            switch (hairStyleID) {
                case 1:
                    switch (hairColorID) {
                        case 1:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Female01/FemaleHair1Controller");
                        case 2:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Female02/FemaleHair2Controller");
                        case 3:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Female03/FemaleHair3Controller");
                        case 4:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Female04/FemaleHair4Controller");
                        case 5:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Female05/FemaleHair5Controller");

                        default:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Female01/FemaleHair1Controller");
                    }

                case 2:
                    switch (hairColorID) {
                        case 1:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Female06/FemaleHair6Controller");
                        case 2:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Female07/FemaleHair7Controller");
                        case 3:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Female08/FemaleHair8Controller");
                        case 4:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Female09/FemaleHair9Controller");
                        case 5:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Female10/FemaleHair10Controller");

                        default:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Female06/FemaleHair6Controller");
                    }

                case 3:
                    switch (hairColorID) {
                        case 1:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Female11/FemaleHair11Controller");
                        case 2:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Female12/FemaleHair12Controller");
                        case 3:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Female13/FemaleHair13Controller");
                        case 4:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Female14/FemaleHair14Controller");
                        case 5:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Female15/FemaleHair15Controller");

                        default:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Female11/FemaleHair11Controller");
                    }

                case 4:
                    switch (hairColorID) {
                        case 1:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Female16/FemaleHair16Controller");
                        case 2:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Female17/FemaleHair17Controller");
                        case 3:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Female18/FemaleHair18Controller");
                        case 4:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Female19/FemaleHair19Controller");
                        case 5:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Female20/FemaleHair20Controller");

                        default:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Female16/FemaleHair16Controller");
                    }

                case 5:
                    switch (hairColorID) {
                        case 1:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Female21/FemaleHair21Controller");
                        case 2:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Female22/FemaleHair22Controller");
                        case 3:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Female23/FemaleHair23Controller");
                        case 4:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Female24/FemaleHair24Controller");
                        case 5:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Female25/FemaleHair25Controller");

                        default:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Female21/FemaleHair21Controller");
                    }

                case 6:
                    switch (hairColorID) {
                        case 1:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Female26/FemaleHair26Controller");
                        case 2:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Female27/FemaleHair27Controller");
                        case 3:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Female28/FemaleHair28Controller");
                        case 4:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Female29/FemaleHair29Controller");
                        case 5:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Female30/FemaleHair30Controller");

                        default:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Female26/FemaleHair26Controller");
                    }

                case 7:
                    switch (hairColorID) {
                        case 1:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Female31/FemaleHair31Controller");
                        case 2:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Female32/FemaleHair32Controller");
                        case 3:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Female33/FemaleHair33Controller");
                        case 4:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Female34/FemaleHair34Controller");
                        case 5:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Female35/FemaleHair35Controller");

                        default:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Female31/FemaleHair31Controller");
                    }

                // As in the male table, female style 8 only has colours 1 and 2, and any other
                // colour gives FemaleHair36.
                case 8:
                    switch (hairColorID) {
                        case 1:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Female36/FemaleHair36Controller");
                        case 2:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Female37/FemaleHair37Controller");

                        default:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Female36/FemaleHair36Controller");
                    }

                // For female heroes, any unknown style, including 0, resolves to the blank
                // controller under Sprites/Blank rather than null.
                default:
                    return (RuntimeAnimatorController)Resources.Load("Sprites/Blank/BlankController");
            }
        }
    }

    /// <summary>
    /// Picks the controller for a hair layer drawn behind the head, which only some styles have:
    /// male style 7 and female styles 2, 6 and 7. These use the same numbering as GetHairAnim with
    /// a Back suffix. For example, female style 6 with colour 3 gives 5 * 5 + 3 = 28 and loads
    /// Female28Back/FemaleHairBack28Controller. Every other style, for either sex, reaches the
    /// blank controller at the end.
    /// </summary>
    public static RuntimeAnimatorController GetHairBackAnim(string sex, int hairStyleID, int hairColorID) {
        if (sex == "m") {
            // This switch has only case 7 and no default. Any other male style leaves the switch
            // without returning and falls through to the final blank return.
            switch (hairStyleID) {
                case 7:
                    switch (hairColorID) {
                        case 1:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Male31Back/MaleHairBack31Controller");
                        case 2:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Male32Back/MaleHairBack32Controller");
                        case 3:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Male33Back/MaleHairBack33Controller");
                        case 4:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Male34Back/MaleHairBack34Controller");
                        case 5:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Male35Back/MaleHairBack35Controller");

                        // An unknown colour for a known back-layer style falls back to that
                        // style's colour 1, which mirrors the front-hair lookup.
                        default:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Male31Back/MaleHairBack31Controller");
                    }
            }
        }

        else {
            // Female back layers exist for styles 2, 6 and 7 only. Styles 1, 3, 4, 5 and 8 skip
            // the switch and fall through to the blank return below.
            switch (hairStyleID) {
                // Style 2 pairs with front hair 6 to 10, so style 2 colour 2 loads
                // FemaleHairBack7.
                case 2:
                    switch (hairColorID) {
                        case 1:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Female06Back/FemaleHairBack6Controller");
                        case 2:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Female07Back/FemaleHairBack7Controller");
                        case 3:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Female08Back/FemaleHairBack8Controller");
                        case 4:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Female09Back/FemaleHairBack9Controller");
                        case 5:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Female10Back/FemaleHairBack10Controller");

                        default:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Female06Back/FemaleHairBack6Controller");
                    }

                // Style 6 pairs with front hair 26 to 30.
                case 6:
                    switch (hairColorID) {
                        case 1:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Female26Back/FemaleHairBack26Controller");
                        case 2:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Female27Back/FemaleHairBack27Controller");
                        case 3:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Female28Back/FemaleHairBack28Controller");
                        case 4:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Female29Back/FemaleHairBack29Controller");
                        case 5:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Female30Back/FemaleHairBack30Controller");

                        default:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Female26Back/FemaleHairBack26Controller");
                    }

                // Style 7 pairs with front hair 31 to 35, the same range as the male back layer.
                case 7:
                    switch (hairColorID) {
                        case 1:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Female31Back/FemaleHairBack31Controller");
                        case 2:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Female32Back/FemaleHairBack32Controller");
                        case 3:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Female33Back/FemaleHairBack33Controller");
                        case 4:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Female34Back/FemaleHairBack34Controller");
                        case 5:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Female35Back/FemaleHairBack35Controller");

                        default:
                            return (RuntimeAnimatorController)Resources.Load("Sprites/Heroes/Hair/Female31Back/FemaleHairBack31Controller");
                    }
            }
        }

        // This shared fallback serves both sexes and every style without a back layer, so callers
        // get the blank controller here and never null, unlike GetHairAnim's male path.
        return (RuntimeAnimatorController)Resources.Load("Sprites/Blank/BlankController");
    }

    /// <summary>
    /// Maps race IDs 1 to 6 to nationality names through a chain of equality tests. For example,
    /// raceID 4 returns "Gib". Any other value, including 0 and negatives, returns null, so callers
    /// that display or concatenate the result must allow for a missing name.
    /// </summary>
    public static string GetHeroNationality(int raceID) {
        // The tests run in order from 1 upward, and the first match returns, so each ID reaches
        // exactly one name.
        if (raceID == 1)
            return "Adari";
        else if (raceID == 2)
            return "Li'i";
        else if (raceID == 3)
            return "Santo Thomani";
        else if (raceID == 4)
            return "Gib";
        else if (raceID == 5)
            return "Grand Federal";
        else if (raceID == 6)
            return "Jemani";

        else
            return null;
    }
}
