/*
 * Sets up a two-stage low-cut (high-pass) crossover filter on an EQ channel and picks the image it
 * draws. The constructor gives SetXoverType and GetXoverType to the first point object as
 * delegates, so a type change made through that object runs here. SetXoverType maps a type number
 * from 0 to 11 to a high-pass filter kind for each of the two point objects, and takes the Q and
 * alpha indexes for that type from the base class's tbQandAlpha. EQBitmapChange sets the drawn
 * bitmap and its clip mask from an index chosen by focus, then calls CalcRect.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Media;
using MELDARIA.EQCtrl;
using MELDARIA.EQCtrl.Logic;
using MELDARIA.WPFHelper;

namespace MELDARIA.XoverCtrl
{
    /// <summary>
    /// XoverHPF class
    /// </summary>
    public class XoverHPF : XoverFlt
    {
        /// <summary>
        /// EQBitmap array
        /// </summary>
        private static readonly EQBitmap[] m_aryEQBmp = {new EQBitmap(Properties.Resources.Thru, Properties.Resources.EQMask),
                                                          new EQBitmap(Properties.Resources.HPF, Properties.Resources.EQMask),
                                                          new EQBitmap(Properties.Resources.HPF_1Q, Properties.Resources.EQMask_1Q),
                                                          new EQBitmap(Properties.Resources.HPF_2Q, Properties.Resources.EQMask_2Q),
                                                          new EQBitmap(Properties.Resources.SmallPoint_Horz, Properties.Resources.EQMask)
                                                         };

        /// <summary>
        /// tbRuntimeClass
        /// </summary>
        private static readonly FILTERKIND[,] tbRuntimeClass = new FILTERKIND[12,2] {  {0,
                                                                                        0
                                                                                       },

                                                                                       {FILTERKIND.HPF6,
                                                                                        0
                                                                                       },

                                                                                       {FILTERKIND.HPF12,
                                                                                        0
                                                                                       },

                                                                                       {FILTERKIND.HPF12,
                                                                                        0
                                                                                       },

                                                                                       {FILTERKIND.HPF12,
                                                                                        0
                                                                                       },

                                                                                       {FILTERKIND.HPF12,
                                                                                        0
                                                                                       },

                                                                                       {FILTERKIND.HPF12,
                                                                                        FILTERKIND.HPF6
                                                                                       },

                                                                                       {FILTERKIND.HPF12,
                                                                                        FILTERKIND.HPF6
                                                                                       },

                                                                                       {FILTERKIND.HPF12,
                                                                                        FILTERKIND.HPF6
                                                                                       },

                                                                                       {FILTERKIND.HPF12,
                                                                                        FILTERKIND.HPF12
                                                                                       },

                                                                                       {FILTERKIND.HPF12,
                                                                                        FILTERKIND.HPF12
                                                                                       },

                                                                                       {FILTERKIND.HPF12,
                                                                                        FILTERKIND.HPF12
                                                                                       }
                                                                                     };

        /// <summary>
        /// XoverHPF
        /// </summary>
        /// <param name="eqChnl"> EQChnl instance</param>
        /// <param name="eqObject1"> EQObject object than</param>
        /// <param name="eqObject2"> EQObject object than</param>
        public XoverHPF(EQChnl eqChnl, EQPointObj eqObject1, EQPointObj eqObject2)
            : base(eqChnl, eqObject1, eqObject2)
        {
            // Only the cast and the delegate wiring are guarded; any failure is logged and
            // rethrown, so the constructor never returns a half-wired filter.
            try
            {
                // Only the first point object is wired here; the second object gets its settings
                // from SetXoverType and is not given these delegates.
                var eqXoverObject = eqObject1 as XoverFltObj;
                // An eqObject1 that is null or not an XoverFltObj is skipped without error, and
                // its delegates are left as they were.
                if (eqXoverObject != null)
                {
                    // The method group becomes a delegate bound to this instance, so a call
                    // through the point object sets both stages of this filter.
                    eqXoverObject.m_dlgSetXoverType = SetXoverType;
                    // The getter goes with the setter, so the point object can read the same
                    // current type that SetXoverType compares against.
                    eqXoverObject.m_dlgGetXoverType = GetXoverType;
                }
            }
            catch (Exception e)
            {
                // The exception is logged before it is rethrown, so it is recorded even if the
                // caller catches it.
                LoggingHelper.ErrorLog(e);
                // The caught exception goes on to the caller, so construction still fails.
                throw e;
            }
        }

        /// <summary>
        /// Set Xover Type
        /// </summary>
        /// <param name="nXoverType">Xover Type</param>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "int")]
        public void SetXoverType(int nXoverType)
        {
            // When the requested type equals the current one, neither stage is touched. A type
            // outside 0 to 11 throws IndexOutOfRangeException once tbRuntimeClass is read.
            if (GetXoverType() != nXoverType)
            {
                // Index 1 is the second stage, and it is updated before index 0, the first stage.
                var eqXoverObject2 = m_aryEQObject[1] as XoverFltObj;
                // A second object that is missing or of another type is skipped, and the first
                // stage below is still set.
                if (eqXoverObject2 != null)
                {
                    // Column 1 is the second stage: kind 0 for types 0 to 5, HPF6 for 6 to 8
                    // and HPF12 for 9 to 11. Type 10, for example, sets HPF12 with
                    // tbQandAlpha[10].nQ2Index and nA2Index.
                    eqXoverObject2.SetDataType(
                                               Convert.ToInt32(tbRuntimeClass[nXoverType, 1]),
                                               XoverFlt.tbQandAlpha[nXoverType].nQ2Index,
                                               XoverFlt.tbQandAlpha[nXoverType].nA2Index);
                }

                // Index 0 is the first stage, which every type from 1 to 11 uses.
                var eqXoverObject1 = m_aryEQObject[0] as XoverFltObj;
                // A first object that is missing or of another type is skipped, so only the second
                // stage may have changed.
                if (eqXoverObject1 != null)
                {
                    // Column 0 is the first stage: kind 0 for type 0, HPF6 for type 1 and HPF12
                    // for types 2 to 11.
                    eqXoverObject1.SetDataType(
                                               Convert.ToInt32(tbRuntimeClass[nXoverType, 0]),
                                               XoverFlt.tbQandAlpha[nXoverType].nQ1Index,
                                               XoverFlt.tbQandAlpha[nXoverType].nA1Index);
                }
            }
        }

        /// <summary>
        /// Set BitmapImage
        /// </summary>
        /// <param name="bFocus">Point was Focused or not.</param>
        protected override void EQBitmapChange(bool bFocus)
        {
            // The index from GetImageIndex picks one of the five bitmaps: Thru, HPF, HPF_1Q,
            // HPF_2Q or SmallPoint_Horz. Any value outside 0 to 4 throws when the array is read.
            var nIndex = GetImageIndex(bFocus);
            // The stored Source is cast to ImageSource before it is assigned to this control's
            // Source.
            Source = (ImageSource)m_aryEQBmp[nIndex].Source;
            // The mask paired with the chosen bitmap becomes the clip: the _1Q and _2Q images have
            // their own masks, and the other three use EQMask.
            Clip = m_aryEQBmp[nIndex].Clip;
            // CalcRect runs after Source and Clip are set, so it works from the newly chosen
            // image.
            CalcRect();
        }
    }
}
