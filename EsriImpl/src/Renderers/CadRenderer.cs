/*
 * Sets up an ArcGIS Runtime unique value renderer that chooses a solid line symbol, one unit wide,
 * for each feature from the integer in its Color attribute. A static table maps indices 0 to 255
 * to RGB colours. It is built once, when the type is first used, and every instance shares it.
 * Each constructor call walks that range and turns every table entry into a UniqueValue whose
 * symbol uses the mapped colour. Attribute values outside the table fall back to a light grey
 * line. The static constructor fills the table before any instance constructor reads it, so that
 * order needs no care from callers.
 */
using System.Collections.Generic;
using System.Drawing;
using Esri.ArcGISRuntime.Symbology;

namespace EsriImpl.Renderers
{
    /// <summary>
    /// Subclasses UniqueValueRenderer only to fill its field list, default symbol and value list in
    /// the constructor. Nothing is overridden, so all matching and drawing is the base renderer's
    /// own. Being internal, it can only be created inside this assembly.
    /// </summary>
    internal class CadRenderer : UniqueValueRenderer
    {
        /// <summary>
        /// Colour lookup shared by every instance. The readonly modifier fixes only the reference,
        /// and the dictionary itself stays mutable. The code here only reads it, in AddCadColor.
        /// </summary>
        private static readonly IDictionary<short, Color> _cadColors;

        /// <summary>
        /// Runs once per application domain, before the first instance is created. This is why
        /// every constructor can rely on _cadColors already being filled. If building the table
        /// threw, the runtime would wrap the error in TypeInitializationException, and every later
        /// use of the type would fail the same way.
        /// </summary>
        static CadRenderer()
        {
            _cadColors = CadColors();
        }

        /// <summary>
        /// Each instance builds its own 256 UniqueValue objects and symbol instances. Only the
        /// colour table is shared between renderers.
        /// </summary>
        public CadRenderer()
        {
            // Matching uses this single attribute, so features must carry the index in a field
            // named exactly Color. Each UniqueValue added below supplies one value, which matches
            // this one field name.
            FieldNames.Add("Color");

            // Fallback for any feature whose Color value matches no entry, such as a negative
            // number, a value above 255 or an empty attribute. Those lines are still drawn, in
            // light grey, rather than left without a symbol.
            DefaultSymbol = new SimpleLineSymbol
            {
                Style = SimpleLineSymbolStyle.Solid,
                Width = 1,
                Color = Color.LightGray
            };


            // The upper bound 255 must equal the highest key in the table, because an index
            // missing from the table throws in AddCadColor. A short counter can step past 255
            // without wrapping. A byte counter would wrap back to 0, and i <= 255 would never
            // become false.
            for (short i = 0; i <= 255; i++)
            {
                // Index 0 is added first, so UniqueValues ends up ordered 0 to 255, and each
                // entry's list position equals its index.
                AddCadColor(i);
            }
        }

        /// <summary>
        /// Appends one entry for the given index to the base renderer's UniqueValues. The index is
        /// looked up through the dictionary indexer, so a key absent from the table throws
        /// KeyNotFoundException. Calling it twice with one index appends two entries for that
        /// value.
        /// </summary>
        private void AddCadColor(short colorIndex)
        {
            // Example: index 12 gives Color.FromArgb(189, 0, 0). The three-argument overload makes
            // this colour fully opaque, with alpha 255.
            var color = _cadColors[colorIndex];

            // The arguments are description, label, symbol and the value to match, and the
            // description and label are left empty. The symbol copies the default symbol's style
            // and width, so matched and unmatched lines differ only in colour. The match value is
            // the index itself, passed as a short.
            var value = new UniqueValue(
                string.Empty,
                string.Empty,
                new SimpleLineSymbol
                {
                    Style = SimpleLineSymbolStyle.Solid,
                    Width = 1,
                    Color = color
                },
                colorIndex);

            // Several indices map to the same RGB value, such as 1 and 10, 3 and 90, or 7 and 255.
            // Each still gets its own entry, because entries are told apart by index rather than
            // by colour.
            UniqueValues.Add(value);
        }

        /// <summary>
        /// Builds a new dictionary on every call. It is called only from the static constructor, so
        /// one table exists per type initialization. Keys run from 0 through 255 with no gaps,
        /// which the constructor loop depends on.
        /// </summary>
        private static IDictionary<short, Color> CadColors()
        {
            // The collection initializer calls Add for each pair, so a repeated key would throw
            // ArgumentException during type initialization instead of overwriting the earlier
            // entry. Every entry uses the three-argument Color.FromArgb overload, so all colours
            // in the table are opaque.
            return new Dictionary<short, Color>
            {
                {0, Color.FromArgb(0, 0, 0)},
                {1, Color.FromArgb(255, 0, 0)},
                {2, Color.FromArgb(255, 255, 0)},
                {3, Color.FromArgb(0, 255, 0)},
                {4, Color.FromArgb(0, 255, 255)},
                {5, Color.FromArgb(0, 0, 255)},
                {6, Color.FromArgb(255, 0, 255)},
                {7, Color.FromArgb(255, 255, 255)},
                {8, Color.FromArgb(65, 65, 65)},
                {9, Color.FromArgb(128, 128, 128)},
                {10, Color.FromArgb(255, 0, 0)},
                {11, Color.FromArgb(255, 170, 170)},
                {12, Color.FromArgb(189, 0, 0)},
                {13, Color.FromArgb(189, 126, 126)},
                {14, Color.FromArgb(129, 0, 0)},
                {15, Color.FromArgb(129, 86, 86)},
                {16, Color.FromArgb(104, 0, 0)},
                {17, Color.FromArgb(104, 69, 69)},
                {18, Color.FromArgb(79, 0, 0)},
                {19, Color.FromArgb(79, 53, 53)},
                {20, Color.FromArgb(255, 63, 0)},
                {21, Color.FromArgb(255, 191, 170)},
                {22, Color.FromArgb(189, 46, 0)},
                {23, Color.FromArgb(189, 141, 126)},
                {24, Color.FromArgb(129, 31, 0)},
                {25, Color.FromArgb(129, 96, 86)},
                {26, Color.FromArgb(104, 25, 0)},
                {27, Color.FromArgb(104, 78, 69)},
                {28, Color.FromArgb(79, 19, 0)},
                {29, Color.FromArgb(79, 59, 53)},
                {30, Color.FromArgb(255, 127, 0)},
                {31, Color.FromArgb(255, 212, 170)},
                {32, Color.FromArgb(189, 94, 0)},
                {33, Color.FromArgb(189, 157, 126)},
                {34, Color.FromArgb(129, 64, 0)},
                {35, Color.FromArgb(129, 107, 86)},
                {36, Color.FromArgb(104, 52, 0)},
                {37, Color.FromArgb(104, 86, 69)},
                {38, Color.FromArgb(79, 39, 0)},
                {39, Color.FromArgb(79, 66, 53)},
                {40, Color.FromArgb(255, 191, 0)},
                {41, Color.FromArgb(255, 234, 170)},
                {42, Color.FromArgb(189, 141, 0)},
                {43, Color.FromArgb(189, 173, 126)},
                {44, Color.FromArgb(129, 96, 0)},
                {45, Color.FromArgb(129, 118, 86)},
                {46, Color.FromArgb(104, 78, 0)},
                {47, Color.FromArgb(104, 95, 69)},
                {48, Color.FromArgb(79, 59, 0)},
                {49, Color.FromArgb(79, 73, 53)},
                {50, Color.FromArgb(255, 255, 0)},
                {51, Color.FromArgb(255, 255, 170)},
                {52, Color.FromArgb(189, 189, 0)},
                {53, Color.FromArgb(189, 189, 126)},
                {54, Color.FromArgb(129, 129, 0)},
                {55, Color.FromArgb(129, 129, 86)},
                {56, Color.FromArgb(104, 104, 0)},
                {57, Color.FromArgb(104, 104, 69)},
                {58, Color.FromArgb(79, 79, 0)},
                {59, Color.FromArgb(79, 79, 53)},
                {60, Color.FromArgb(191, 255, 0)},
                {61, Color.FromArgb(234, 255, 170)},
                {62, Color.FromArgb(141, 189, 0)},
                {63, Color.FromArgb(173, 189, 126)},
                {64, Color.FromArgb(96, 129, 0)},
                {65, Color.FromArgb(118, 129, 86)},
                {66, Color.FromArgb(78, 104, 0)},
                {67, Color.FromArgb(95, 104, 69)},
                {68, Color.FromArgb(59, 79, 0)},
                {69, Color.FromArgb(73, 79, 53)},
                {70, Color.FromArgb(127, 255, 0)},
                {71, Color.FromArgb(212, 255, 170)},
                {72, Color.FromArgb(94, 189, 0)},
                {73, Color.FromArgb(157, 189, 126)},
                {74, Color.FromArgb(64, 129, 0)},
                {75, Color.FromArgb(107, 129, 86)},
                {76, Color.FromArgb(52, 104, 0)},
                {77, Color.FromArgb(86, 104, 69)},
                {78, Color.FromArgb(39, 79, 0)},
                {79, Color.FromArgb(66, 79, 53)},
                {80, Color.FromArgb(63, 255, 0)},
                {81, Color.FromArgb(191, 255, 170)},
                {82, Color.FromArgb(46, 189, 0)},
                {83, Color.FromArgb(141, 189, 126)},
                {84, Color.FromArgb(31, 129, 0)},
                {85, Color.FromArgb(96, 129, 86)},
                {86, Color.FromArgb(25, 104, 0)},
                {87, Color.FromArgb(78, 104, 69)},
                {88, Color.FromArgb(19, 79, 0)},
                {89, Color.FromArgb(59, 79, 53)},
                {90, Color.FromArgb(0, 255, 0)},
                {91, Color.FromArgb(170, 255, 170)},
                {92, Color.FromArgb(0, 189, 0)},
                {93, Color.FromArgb(126, 189, 126)},
                {94, Color.FromArgb(0, 129, 0)},
                {95, Color.FromArgb(86, 129, 86)},
                {96, Color.FromArgb(0, 104, 0)},
                {97, Color.FromArgb(69, 104, 69)},
                {98, Color.FromArgb(0, 79, 0)},
                {99, Color.FromArgb(53, 79, 53)},
                {100, Color.FromArgb(0, 255, 63)},
                {101, Color.FromArgb(170, 255, 191)},
                {102, Color.FromArgb(0, 189, 46)},
                {103, Color.FromArgb(126, 189, 141)},
                {104, Color.FromArgb(0, 129, 31)},
                {105, Color.FromArgb(86, 129, 96)},
                {106, Color.FromArgb(0, 104, 25)},
                {107, Color.FromArgb(69, 104, 78)},
                {108, Color.FromArgb(0, 79, 19)},
                {109, Color.FromArgb(53, 79, 59)},
                {110, Color.FromArgb(0, 255, 127)},
                {111, Color.FromArgb(170, 255, 212)},
                {112, Color.FromArgb(0, 189, 94)},
                {113, Color.FromArgb(126, 189, 157)},
                {114, Color.FromArgb(0, 129, 64)},
                {115, Color.FromArgb(86, 129, 107)},
                {116, Color.FromArgb(0, 104, 52)},
                {117, Color.FromArgb(69, 104, 86)},
                {118, Color.FromArgb(0, 79, 39)},
                {119, Color.FromArgb(53, 79, 66)},
                {120, Color.FromArgb(0, 255, 191)},
                {121, Color.FromArgb(170, 255, 234)},
                {122, Color.FromArgb(0, 189, 141)},
                {123, Color.FromArgb(126, 189, 173)},
                {124, Color.FromArgb(0, 129, 96)},
                {125, Color.FromArgb(86, 129, 118)},
                {126, Color.FromArgb(0, 104, 78)},
                {127, Color.FromArgb(69, 104, 95)},
                {128, Color.FromArgb(0, 79, 59)},
                {129, Color.FromArgb(53, 79, 73)},
                {130, Color.FromArgb(0, 255, 255)},
                {131, Color.FromArgb(170, 255, 255)},
                {132, Color.FromArgb(0, 189, 189)},
                {133, Color.FromArgb(126, 189, 189)},
                {134, Color.FromArgb(0, 129, 129)},
                {135, Color.FromArgb(86, 129, 129)},
                {136, Color.FromArgb(0, 104, 104)},
                {137, Color.FromArgb(69, 104, 104)},
                {138, Color.FromArgb(0, 79, 79)},
                {139, Color.FromArgb(53, 79, 79)},
                {140, Color.FromArgb(0, 191, 255)},
                {141, Color.FromArgb(170, 234, 255)},
                {142, Color.FromArgb(0, 141, 189)},
                {143, Color.FromArgb(126, 173, 189)},
                {144, Color.FromArgb(0, 96, 129)},
                {145, Color.FromArgb(86, 118, 129)},
                {146, Color.FromArgb(0, 78, 104)},
                {147, Color.FromArgb(69, 95, 104)},
                {148, Color.FromArgb(0, 59, 79)},
                {149, Color.FromArgb(53, 73, 79)},
                {150, Color.FromArgb(0, 127, 255)},
                {151, Color.FromArgb(170, 212, 255)},
                {152, Color.FromArgb(0, 94, 189)},
                {153, Color.FromArgb(126, 157, 189)},
                {154, Color.FromArgb(0, 64, 129)},
                {155, Color.FromArgb(86, 107, 129)},
                {156, Color.FromArgb(0, 52, 104)},
                {157, Color.FromArgb(69, 86, 104)},
                {158, Color.FromArgb(0, 39, 79)},
                {159, Color.FromArgb(53, 66, 79)},
                {160, Color.FromArgb(0, 63, 255)},
                {161, Color.FromArgb(170, 191, 255)},
                {162, Color.FromArgb(0, 46, 189)},
                {163, Color.FromArgb(126, 141, 189)},
                {164, Color.FromArgb(0, 31, 129)},
                {165, Color.FromArgb(86, 96, 129)},
                {166, Color.FromArgb(0, 25, 104)},
                {167, Color.FromArgb(69, 78, 104)},
                {168, Color.FromArgb(0, 19, 79)},
                {169, Color.FromArgb(53, 59, 79)},
                {170, Color.FromArgb(0, 0, 255)},
                {171, Color.FromArgb(170, 170, 255)},
                {172, Color.FromArgb(0, 0, 189)},
                {173, Color.FromArgb(126, 126, 189)},
                {174, Color.FromArgb(0, 0, 129)},
                {175, Color.FromArgb(86, 86, 129)},
                {176, Color.FromArgb(0, 0, 104)},
                {177, Color.FromArgb(69, 69, 104)},
                {178, Color.FromArgb(0, 0, 79)},
                {179, Color.FromArgb(53, 53, 79)},
                {180, Color.FromArgb(63, 0, 255)},
                {181, Color.FromArgb(191, 170, 255)},
                {182, Color.FromArgb(46, 0, 189)},
                {183, Color.FromArgb(141, 126, 189)},
                {184, Color.FromArgb(31, 0, 129)},
                {185, Color.FromArgb(96, 86, 129)},
                {186, Color.FromArgb(25, 0, 104)},
                {187, Color.FromArgb(78, 69, 104)},
                {188, Color.FromArgb(19, 0, 79)},
                {189, Color.FromArgb(59, 53, 79)},
                {190, Color.FromArgb(127, 0, 255)},
                {191, Color.FromArgb(212, 170, 255)},
                {192, Color.FromArgb(94, 0, 189)},
                {193, Color.FromArgb(157, 126, 189)},
                {194, Color.FromArgb(64, 0, 129)},
                {195, Color.FromArgb(107, 86, 129)},
                {196, Color.FromArgb(52, 0, 104)},
                {197, Color.FromArgb(86, 69, 104)},
                {198, Color.FromArgb(39, 0, 79)},
                {199, Color.FromArgb(66, 53, 79)},
                {200, Color.FromArgb(191, 0, 255)},
                {201, Color.FromArgb(234, 170, 255)},
                {202, Color.FromArgb(141, 0, 189)},
                {203, Color.FromArgb(173, 126, 189)},
                {204, Color.FromArgb(96, 0, 129)},
                {205, Color.FromArgb(118, 86, 129)},
                {206, Color.FromArgb(78, 0, 104)},
                {207, Color.FromArgb(95, 69, 104)},
                {208, Color.FromArgb(59, 0, 79)},
                {209, Color.FromArgb(73, 53, 79)},
                {210, Color.FromArgb(255, 0, 255)},
                {211, Color.FromArgb(255, 170, 255)},
                {212, Color.FromArgb(189, 0, 189)},
                {213, Color.FromArgb(189, 126, 189)},
                {214, Color.FromArgb(129, 0, 129)},
                {215, Color.FromArgb(129, 86, 129)},
                {216, Color.FromArgb(104, 0, 104)},
                {217, Color.FromArgb(104, 69, 104)},
                {218, Color.FromArgb(79, 0, 79)},
                {219, Color.FromArgb(79, 53, 79)},
                {220, Color.FromArgb(255, 0, 191)},
                {221, Color.FromArgb(255, 170, 234)},
                {222, Color.FromArgb(189, 0, 141)},
                {223, Color.FromArgb(189, 126, 173)},
                {224, Color.FromArgb(129, 0, 96)},
                {225, Color.FromArgb(129, 86, 118)},
                {226, Color.FromArgb(104, 0, 78)},
                {227, Color.FromArgb(104, 69, 95)},
                {228, Color.FromArgb(79, 0, 59)},
                {229, Color.FromArgb(79, 53, 73)},
                {230, Color.FromArgb(255, 0, 127)},
                {231, Color.FromArgb(255, 170, 212)},
                {232, Color.FromArgb(189, 0, 94)},
                {233, Color.FromArgb(189, 126, 157)},
                {234, Color.FromArgb(129, 0, 64)},
                {235, Color.FromArgb(129, 86, 107)},
                {236, Color.FromArgb(104, 0, 52)},
                {237, Color.FromArgb(104, 69, 86)},
                {238, Color.FromArgb(79, 0, 39)},
                {239, Color.FromArgb(79, 53, 66)},
                {240, Color.FromArgb(255, 0, 63)},
                {241, Color.FromArgb(255, 170, 191)},
                {242, Color.FromArgb(189, 0, 46)},
                {243, Color.FromArgb(189, 126, 141)},
                {244, Color.FromArgb(129, 0, 31)},
                {245, Color.FromArgb(129, 86, 96)},
                {246, Color.FromArgb(104, 0, 25)},
                {247, Color.FromArgb(104, 69, 78)},
                {248, Color.FromArgb(79, 0, 19)},
                {249, Color.FromArgb(79, 53, 59)},
                {250, Color.FromArgb(51, 51, 51)},
                {251, Color.FromArgb(80, 80, 80)},
                {252, Color.FromArgb(105, 105, 105)},
                {253, Color.FromArgb(130, 130, 130)},
                {254, Color.FromArgb(190, 190, 190)},
                {255, Color.FromArgb(255, 255, 255)}
            };
        }
    }
}
