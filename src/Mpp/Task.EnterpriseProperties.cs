using ValdeTra.Support.Collections;
using System;

namespace ValdeTra.Mpp
{
    /// <summary>
    /// Represents a task row in a Microsoft Project file
    /// </summary>
    public partial class Task : ICloneable
    {
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPDate EnterpriseDate4 { get => m_EnterpriseDate4; set => m_EnterpriseDate4 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPDate EnterpriseDate5 { get => m_EnterpriseDate5; set => m_EnterpriseDate5 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPDate EnterpriseDate6 { get => m_EnterpriseDate6; set => m_EnterpriseDate6 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPDate EnterpriseDate7 { get => m_EnterpriseDate7; set => m_EnterpriseDate7 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPDate EnterpriseDate8 { get => m_EnterpriseDate8; set => m_EnterpriseDate8 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPDate EnterpriseDate9 { get => m_EnterpriseDate9; set => m_EnterpriseDate9 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPDate EnterpriseDate10 { get => m_EnterpriseDate10; set => m_EnterpriseDate10 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPDate EnterpriseDate11 { get => m_EnterpriseDate11; set => m_EnterpriseDate11 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPDate EnterpriseDate12 { get => m_EnterpriseDate12; set => m_EnterpriseDate12 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPDate EnterpriseDate13 { get => m_EnterpriseDate13; set => m_EnterpriseDate13 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPDate EnterpriseDate14 { get => m_EnterpriseDate14; set => m_EnterpriseDate14 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPDate EnterpriseDate15 { get => m_EnterpriseDate15; set => m_EnterpriseDate15 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPDate EnterpriseDate16 { get => m_EnterpriseDate16; set => m_EnterpriseDate16 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPDate EnterpriseDate17 { get => m_EnterpriseDate17; set => m_EnterpriseDate17 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPDate EnterpriseDate18 { get => m_EnterpriseDate18; set => m_EnterpriseDate18 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPDate EnterpriseDate19 { get => m_EnterpriseDate19; set => m_EnterpriseDate19 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPDate EnterpriseDate20 { get => m_EnterpriseDate20; set => m_EnterpriseDate20 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPDate EnterpriseDate21 { get => m_EnterpriseDate21; set => m_EnterpriseDate21 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPDate EnterpriseDate22 { get => m_EnterpriseDate22; set => m_EnterpriseDate22 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPDate EnterpriseDate23 { get => m_EnterpriseDate23; set => m_EnterpriseDate23 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPDate EnterpriseDate24 { get => m_EnterpriseDate24; set => m_EnterpriseDate24 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPDate EnterpriseDate25 { get => m_EnterpriseDate25; set => m_EnterpriseDate25 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPDate EnterpriseDate26 { get => m_EnterpriseDate26; set => m_EnterpriseDate26 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPDate EnterpriseDate27 { get => m_EnterpriseDate27; set => m_EnterpriseDate27 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPDate EnterpriseDate28 { get => m_EnterpriseDate28; set => m_EnterpriseDate28 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPDate EnterpriseDate29 { get => m_EnterpriseDate29; set => m_EnterpriseDate29 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPDate EnterpriseDate30 { get => m_EnterpriseDate30; set => m_EnterpriseDate30 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPDuration EnterpriseDuration1 { get => m_EnterpriseDuration1; set => m_EnterpriseDuration1 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPDuration EnterpriseDuration2 { get => m_EnterpriseDuration2; set => m_EnterpriseDuration2 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPDuration EnterpriseDuration3 { get => m_EnterpriseDuration3; set => m_EnterpriseDuration3 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPDuration EnterpriseDuration4 { get => m_EnterpriseDuration4; set => m_EnterpriseDuration4 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPDuration EnterpriseDuration5 { get => m_EnterpriseDuration5; set => m_EnterpriseDuration5 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPDuration EnterpriseDuration6 { get => m_EnterpriseDuration6; set => m_EnterpriseDuration6 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPDuration EnterpriseDuration7 { get => m_EnterpriseDuration7; set => m_EnterpriseDuration7 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPDuration EnterpriseDuration8 { get => m_EnterpriseDuration8; set => m_EnterpriseDuration8 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPDuration EnterpriseDuration9 { get => m_EnterpriseDuration9; set => m_EnterpriseDuration9 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPDuration EnterpriseDuration10 { get => m_EnterpriseDuration10; set => m_EnterpriseDuration10 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPBool EnterpriseFlag1 { get => m_EnterpriseFlag1; set => m_EnterpriseFlag1 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPBool EnterpriseFlag2 { get => m_EnterpriseFlag2; set => m_EnterpriseFlag2 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPBool EnterpriseFlag3 { get => m_EnterpriseFlag3; set => m_EnterpriseFlag3 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPBool EnterpriseFlag4 { get => m_EnterpriseFlag4; set => m_EnterpriseFlag4 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPBool EnterpriseFlag5 { get => m_EnterpriseFlag5; set => m_EnterpriseFlag5 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPBool EnterpriseFlag6 { get => m_EnterpriseFlag6; set => m_EnterpriseFlag6 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPBool EnterpriseFlag7 { get => m_EnterpriseFlag7; set => m_EnterpriseFlag7 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPBool EnterpriseFlag8 { get => m_EnterpriseFlag8; set => m_EnterpriseFlag8 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPBool EnterpriseFlag9 { get => m_EnterpriseFlag9; set => m_EnterpriseFlag9 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPBool EnterpriseFlag10 { get => m_EnterpriseFlag10; set => m_EnterpriseFlag10 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPBool EnterpriseFlag11 { get => m_EnterpriseFlag11; set => m_EnterpriseFlag11 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPBool EnterpriseFlag12 { get => m_EnterpriseFlag12; set => m_EnterpriseFlag12 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPBool EnterpriseFlag13 { get => m_EnterpriseFlag13; set => m_EnterpriseFlag13 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPBool EnterpriseFlag14 { get => m_EnterpriseFlag14; set => m_EnterpriseFlag14 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPBool EnterpriseFlag15 { get => m_EnterpriseFlag15; set => m_EnterpriseFlag15 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPBool EnterpriseFlag16 { get => m_EnterpriseFlag16; set => m_EnterpriseFlag16 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPBool EnterpriseFlag17 { get => m_EnterpriseFlag17; set => m_EnterpriseFlag17 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPBool EnterpriseFlag18 { get => m_EnterpriseFlag18; set => m_EnterpriseFlag18 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPBool EnterpriseFlag19 { get => m_EnterpriseFlag19; set => m_EnterpriseFlag19 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPBool EnterpriseFlag20 { get => m_EnterpriseFlag20; set => m_EnterpriseFlag20 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPNumber EnterpriseNumber1 { get => m_EnterpriseNumber1; set => m_EnterpriseNumber1 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPNumber EnterpriseNumber2 { get => m_EnterpriseNumber2; set => m_EnterpriseNumber2 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPNumber EnterpriseNumber3 { get => m_EnterpriseNumber3; set => m_EnterpriseNumber3 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPNumber EnterpriseNumber4 { get => m_EnterpriseNumber4; set => m_EnterpriseNumber4 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPNumber EnterpriseNumber5 { get => m_EnterpriseNumber5; set => m_EnterpriseNumber5 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPNumber EnterpriseNumber6 { get => m_EnterpriseNumber6; set => m_EnterpriseNumber6 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPNumber EnterpriseNumber7 { get => m_EnterpriseNumber7; set => m_EnterpriseNumber7 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPNumber EnterpriseNumber8 { get => m_EnterpriseNumber8; set => m_EnterpriseNumber8 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPNumber EnterpriseNumber9 { get => m_EnterpriseNumber9; set => m_EnterpriseNumber9 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPNumber EnterpriseNumber10 { get => m_EnterpriseNumber10; set => m_EnterpriseNumber10 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPNumber EnterpriseNumber11 { get => m_EnterpriseNumber11; set => m_EnterpriseNumber11 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPNumber EnterpriseNumber12 { get => m_EnterpriseNumber12; set => m_EnterpriseNumber12 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPNumber EnterpriseNumber13 { get => m_EnterpriseNumber13; set => m_EnterpriseNumber13 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPNumber EnterpriseNumber14 { get => m_EnterpriseNumber14; set => m_EnterpriseNumber14 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPNumber EnterpriseNumber15 { get => m_EnterpriseNumber15; set => m_EnterpriseNumber15 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPNumber EnterpriseNumber16 { get => m_EnterpriseNumber16; set => m_EnterpriseNumber16 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPNumber EnterpriseNumber17 { get => m_EnterpriseNumber17; set => m_EnterpriseNumber17 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPNumber EnterpriseNumber18 { get => m_EnterpriseNumber18; set => m_EnterpriseNumber18 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPNumber EnterpriseNumber19 { get => m_EnterpriseNumber19; set => m_EnterpriseNumber19 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPNumber EnterpriseNumber20 { get => m_EnterpriseNumber20; set => m_EnterpriseNumber20 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPNumber EnterpriseNumber21 { get => m_EnterpriseNumber21; set => m_EnterpriseNumber21 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPNumber EnterpriseNumber22 { get => m_EnterpriseNumber22; set => m_EnterpriseNumber22 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPNumber EnterpriseNumber23 { get => m_EnterpriseNumber23; set => m_EnterpriseNumber23 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPNumber EnterpriseNumber24 { get => m_EnterpriseNumber24; set => m_EnterpriseNumber24 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPNumber EnterpriseNumber25 { get => m_EnterpriseNumber25; set => m_EnterpriseNumber25 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPNumber EnterpriseNumber26 { get => m_EnterpriseNumber26; set => m_EnterpriseNumber26 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPNumber EnterpriseNumber27 { get => m_EnterpriseNumber27; set => m_EnterpriseNumber27 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPNumber EnterpriseNumber28 { get => m_EnterpriseNumber28; set => m_EnterpriseNumber28 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPNumber EnterpriseNumber29 { get => m_EnterpriseNumber29; set => m_EnterpriseNumber29 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPNumber EnterpriseNumber30 { get => m_EnterpriseNumber30; set => m_EnterpriseNumber30 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPNumber EnterpriseNumber31 { get => m_EnterpriseNumber31; set => m_EnterpriseNumber31 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPNumber EnterpriseNumber32 { get => m_EnterpriseNumber32; set => m_EnterpriseNumber32 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPNumber EnterpriseNumber33 { get => m_EnterpriseNumber33; set => m_EnterpriseNumber33 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPNumber EnterpriseNumber34 { get => m_EnterpriseNumber34; set => m_EnterpriseNumber34 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPNumber EnterpriseNumber35 { get => m_EnterpriseNumber35; set => m_EnterpriseNumber35 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPNumber EnterpriseNumber36 { get => m_EnterpriseNumber36; set => m_EnterpriseNumber36 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPNumber EnterpriseNumber37 { get => m_EnterpriseNumber37; set => m_EnterpriseNumber37 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPNumber EnterpriseNumber38 { get => m_EnterpriseNumber38; set => m_EnterpriseNumber38 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPNumber EnterpriseNumber39 { get => m_EnterpriseNumber39; set => m_EnterpriseNumber39 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPNumber EnterpriseNumber40 { get => m_EnterpriseNumber40; set => m_EnterpriseNumber40 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public string EnterpriseTaskOutlineCode1 { get => m_EnterpriseTaskOutlineCode1; set => m_EnterpriseTaskOutlineCode1 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public string EnterpriseTaskOutlineCode2 { get => m_EnterpriseTaskOutlineCode2; set => m_EnterpriseTaskOutlineCode2 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public string EnterpriseTaskOutlineCode3 { get => m_EnterpriseTaskOutlineCode3; set => m_EnterpriseTaskOutlineCode3 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public string EnterpriseTaskOutlineCode4 { get => m_EnterpriseTaskOutlineCode4; set => m_EnterpriseTaskOutlineCode4 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public string EnterpriseTaskOutlineCode5 { get => m_EnterpriseTaskOutlineCode5; set => m_EnterpriseTaskOutlineCode5 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public string EnterpriseTaskOutlineCode6 { get => m_EnterpriseTaskOutlineCode6; set => m_EnterpriseTaskOutlineCode6 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public string EnterpriseTaskOutlineCode7 { get => m_EnterpriseTaskOutlineCode7; set => m_EnterpriseTaskOutlineCode7 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public string EnterpriseTaskOutlineCode8 { get => m_EnterpriseTaskOutlineCode8; set => m_EnterpriseTaskOutlineCode8 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public string EnterpriseTaskOutlineCode9 { get => m_EnterpriseTaskOutlineCode9; set => m_EnterpriseTaskOutlineCode9 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public string EnterpriseTaskOutlineCode10 { get => m_EnterpriseTaskOutlineCode10; set => m_EnterpriseTaskOutlineCode10 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public string EnterpriseTaskOutlineCode11 { get => m_EnterpriseTaskOutlineCode11; set => m_EnterpriseTaskOutlineCode11 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public string EnterpriseTaskOutlineCode12 { get => m_EnterpriseTaskOutlineCode12; set => m_EnterpriseTaskOutlineCode12 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public string EnterpriseTaskOutlineCode13 { get => m_EnterpriseTaskOutlineCode13; set => m_EnterpriseTaskOutlineCode13 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public string EnterpriseTaskOutlineCode14 { get => m_EnterpriseTaskOutlineCode14; set => m_EnterpriseTaskOutlineCode14 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public string EnterpriseTaskOutlineCode15 { get => m_EnterpriseTaskOutlineCode15; set => m_EnterpriseTaskOutlineCode15 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public string EnterpriseTaskOutlineCode16 { get => m_EnterpriseTaskOutlineCode16; set => m_EnterpriseTaskOutlineCode16 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public string EnterpriseTaskOutlineCode17 { get => m_EnterpriseTaskOutlineCode17; set => m_EnterpriseTaskOutlineCode17 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public string EnterpriseTaskOutlineCode18 { get => m_EnterpriseTaskOutlineCode18; set => m_EnterpriseTaskOutlineCode18 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public string EnterpriseTaskOutlineCode19 { get => m_EnterpriseTaskOutlineCode19; set => m_EnterpriseTaskOutlineCode19 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public string EnterpriseTaskOutlineCode20 { get => m_EnterpriseTaskOutlineCode20; set => m_EnterpriseTaskOutlineCode20 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public string EnterpriseTaskOutlineCode21 { get => m_EnterpriseTaskOutlineCode21; set => m_EnterpriseTaskOutlineCode21 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public string EnterpriseTaskOutlineCode22 { get => m_EnterpriseTaskOutlineCode22; set => m_EnterpriseTaskOutlineCode22 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public string EnterpriseTaskOutlineCode23 { get => m_EnterpriseTaskOutlineCode23; set => m_EnterpriseTaskOutlineCode23 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public string EnterpriseTaskOutlineCode24 { get => m_EnterpriseTaskOutlineCode24; set => m_EnterpriseTaskOutlineCode24 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public string EnterpriseTaskOutlineCode25 { get => m_EnterpriseTaskOutlineCode25; set => m_EnterpriseTaskOutlineCode25 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public string EnterpriseTaskOutlineCode26 { get => m_EnterpriseTaskOutlineCode26; set => m_EnterpriseTaskOutlineCode26 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public string EnterpriseTaskOutlineCode27 { get => m_EnterpriseTaskOutlineCode27; set => m_EnterpriseTaskOutlineCode27 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public string EnterpriseTaskOutlineCode28 { get => m_EnterpriseTaskOutlineCode28; set => m_EnterpriseTaskOutlineCode28 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public string EnterpriseTaskOutlineCode29 { get => m_EnterpriseTaskOutlineCode29; set => m_EnterpriseTaskOutlineCode29 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public string EnterpriseTaskOutlineCode30 { get => m_EnterpriseTaskOutlineCode30; set => m_EnterpriseTaskOutlineCode30 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public string EnterpriseText1 { get => m_EnterpriseText1; set => m_EnterpriseText1 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public string EnterpriseText2 { get => m_EnterpriseText2; set => m_EnterpriseText2 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public string EnterpriseText3 { get => m_EnterpriseText3; set => m_EnterpriseText3 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public string EnterpriseText4 { get => m_EnterpriseText4; set => m_EnterpriseText4 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public string EnterpriseText5 { get => m_EnterpriseText5; set => m_EnterpriseText5 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public string EnterpriseText6 { get => m_EnterpriseText6; set => m_EnterpriseText6 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public string EnterpriseText7 { get => m_EnterpriseText7; set => m_EnterpriseText7 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public string EnterpriseText8 { get => m_EnterpriseText8; set => m_EnterpriseText8 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public string EnterpriseText9 { get => m_EnterpriseText9; set => m_EnterpriseText9 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public string EnterpriseText10 { get => m_EnterpriseText10; set => m_EnterpriseText10 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public string EnterpriseText11 { get => m_EnterpriseText11; set => m_EnterpriseText11 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public string EnterpriseText12 { get => m_EnterpriseText12; set => m_EnterpriseText12 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public string EnterpriseText13 { get => m_EnterpriseText13; set => m_EnterpriseText13 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public string EnterpriseText14 { get => m_EnterpriseText14; set => m_EnterpriseText14 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public string EnterpriseText15 { get => m_EnterpriseText15; set => m_EnterpriseText15 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public string EnterpriseText16 { get => m_EnterpriseText16; set => m_EnterpriseText16 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public string EnterpriseText17 { get => m_EnterpriseText17; set => m_EnterpriseText17 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public string EnterpriseText18 { get => m_EnterpriseText18; set => m_EnterpriseText18 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public string EnterpriseText19 { get => m_EnterpriseText19; set => m_EnterpriseText19 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public string EnterpriseText20 { get => m_EnterpriseText20; set => m_EnterpriseText20 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public string EnterpriseText21 { get => m_EnterpriseText21; set => m_EnterpriseText21 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public string EnterpriseText22 { get => m_EnterpriseText22; set => m_EnterpriseText22 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public string EnterpriseText23 { get => m_EnterpriseText23; set => m_EnterpriseText23 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public string EnterpriseText24 { get => m_EnterpriseText24; set => m_EnterpriseText24 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public string EnterpriseText25 { get => m_EnterpriseText25; set => m_EnterpriseText25 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public string EnterpriseText26 { get => m_EnterpriseText26; set => m_EnterpriseText26 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public string EnterpriseText27 { get => m_EnterpriseText27; set => m_EnterpriseText27 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public string EnterpriseText28 { get => m_EnterpriseText28; set => m_EnterpriseText28 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public string EnterpriseText29 { get => m_EnterpriseText29; set => m_EnterpriseText29 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public string EnterpriseText30 { get => m_EnterpriseText30; set => m_EnterpriseText30 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public string EnterpriseText31 { get => m_EnterpriseText31; set => m_EnterpriseText31 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public string EnterpriseText32 { get => m_EnterpriseText32; set => m_EnterpriseText32 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public string EnterpriseText33 { get => m_EnterpriseText33; set => m_EnterpriseText33 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public string EnterpriseText34 { get => m_EnterpriseText34; set => m_EnterpriseText34 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public string EnterpriseText35 { get => m_EnterpriseText35; set => m_EnterpriseText35 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public string EnterpriseText36 { get => m_EnterpriseText36; set => m_EnterpriseText36 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public string EnterpriseText37 { get => m_EnterpriseText37; set => m_EnterpriseText37 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public string EnterpriseText38 { get => m_EnterpriseText38; set => m_EnterpriseText38 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public string EnterpriseText39 { get => m_EnterpriseText39; set => m_EnterpriseText39 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public string EnterpriseText40 { get => m_EnterpriseText40; set => m_EnterpriseText40 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPCost EnterpriseProjectCost1 { get => m_EnterpriseProjectCost1; set => m_EnterpriseProjectCost1 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPCost EnterpriseProjectCost2 { get => m_EnterpriseProjectCost2; set => m_EnterpriseProjectCost2 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPCost EnterpriseProjectCost3 { get => m_EnterpriseProjectCost3; set => m_EnterpriseProjectCost3 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPCost EnterpriseProjectCost4 { get => m_EnterpriseProjectCost4; set => m_EnterpriseProjectCost4 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPCost EnterpriseProjectCost5 { get => m_EnterpriseProjectCost5; set => m_EnterpriseProjectCost5 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPCost EnterpriseProjectCost6 { get => m_EnterpriseProjectCost6; set => m_EnterpriseProjectCost6 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPCost EnterpriseProjectCost7 { get => m_EnterpriseProjectCost7; set => m_EnterpriseProjectCost7 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPCost EnterpriseProjectCost8 { get => m_EnterpriseProjectCost8; set => m_EnterpriseProjectCost8 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPCost EnterpriseProjectCost9 { get => m_EnterpriseProjectCost9; set => m_EnterpriseProjectCost9 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPCost EnterpriseProjectCost10 { get => m_EnterpriseProjectCost10; set => m_EnterpriseProjectCost10 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPDate EnterpriseProjectDate1 { get => m_EnterpriseProjectDate1; set => m_EnterpriseProjectDate1 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPDate EnterpriseProjectDate2 { get => m_EnterpriseProjectDate2; set => m_EnterpriseProjectDate2 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPDate EnterpriseProjectDate3 { get => m_EnterpriseProjectDate3; set => m_EnterpriseProjectDate3 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPDate EnterpriseProjectDate4 { get => m_EnterpriseProjectDate4; set => m_EnterpriseProjectDate4 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPDate EnterpriseProjectDate5 { get => m_EnterpriseProjectDate5; set => m_EnterpriseProjectDate5 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPDate EnterpriseProjectDate6 { get => m_EnterpriseProjectDate6; set => m_EnterpriseProjectDate6 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPDate EnterpriseProjectDate7 { get => m_EnterpriseProjectDate7; set => m_EnterpriseProjectDate7 = value; }
            /// <summary>
            /// Microsoft Project property
            /// </summary>
            public MPPDate EnterpriseProjectDate8 { get => m_EnterpriseProjectDate8; set => m_EnterpriseProjectDate8 = value; }
    }
}
