using System;

namespace MELDARIA.ALControlLib.Common {
    /// <summary>
    /// ビームステアリング状態を表す構造体です。
    /// </summary>
    public struct SteeringBeamTAG {
        public Int64 _angle;   // to be in [milli radians]
        public Int64 _band; // to be in [Hz]
        public Int64 _vd;      // to be in [milli meters]
        public Byte _use;       // for Multi beam

        public override Boolean Equals( Object obj ) {
            if ( !( obj is SteeringBeamTAG ) ) {
                return false;
            }
            SteeringBeamTAG sb = ( SteeringBeamTAG ) obj;
            return ( this._angle == sb._angle && this._band == sb._band && this._vd == sb._vd && this._use == sb._use );
        }

        public override int GetHashCode() {
            // Equal beams give equal hashes because the same four fields are summed. Different
            // beams can collide: angle 1 with band 2 hashes like angle 2 with band 1.
            return ( _angle.GetHashCode()+_band.GetHashCode()+_vd.GetHashCode()+_use.GetHashCode() );
        }
    };
}
