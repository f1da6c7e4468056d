/*
 * Holds the steering environment: the space width, the stack's position and angle, and two
 * audience areas. Each audience area has a position, a vector and a use flag. The constants' own
 * comments give the units as millimetres and degrees, so the default width of 20 m is stored as
 * 20000. The constructor allocates the two audience slots once and SetDefault fills every field.
 * Copy later overwrites them from another instance.
 */
namespace MELDARIA.ALControlLib.ProjectParameterSection
{
    // Steering Env Parameterクラス
    public sealed class SteeringEnvParameter
    {
        // Space Width デフォルト値 (20)m * 1000
        private const long SPACE_WIDTH_DEFAULT = ( 20000L );
        // X Position デフォルト値 (0)mm
        private const long STACK_XPOS_DEFAULT  = (     0L );
        // Y Position デフォルト値 (0)mm
        private const long STACK_YPOS_DEFAULT  = (     0L );
        // Angle デフォルト値 (0)deg
        private const long STACK_ANGLE_DEFAULT = (     0L );

        // X Position デフォルト値 (0)mm
        private const long AUDIENCE_XPOS_DEFAULT = (    0L );
        // Y Position デフォルト値 (0)mm
        private const long AUDIENCE_YPOS_DEFAULT = (    0L );
        // X Vector デフォルト値 (0)mm
        private const long AUDIENCE_XVEC_DEFAULT = (    0L );
        // Y Vector デフォルト値 (0)mm
        private const long AUDIENCE_YVEC_DEFAULT = (    0L );
        // Use デフォルト値
        private const byte AUDIENCE_USE_DEFAULT = ( 0 );

        // Space情報
        public Common.SteeringEnvSpaceTAG Space;
        // Stack情報
        public Common.SteeringEnvStackTAG Stack;
        // Audience情報
        public readonly Common.SteeringEnvAudienceTAG[] Audience;

        // constructor
        public SteeringEnvParameter()
        {
            // Audience領域(2領域)を確保する
            Audience = new Common.SteeringEnvAudienceTAG[ 2 ];

            // デフォルト値へ戻す
            SetDefault();
        }

        // 引数のパラメーターからコピーする
        public bool Copy( SteeringEnvParameter parameterClass )
        {
            if( parameterClass == null )
            {
                return false;
            }

            // コピー処理
            Space = parameterClass.Space;
            Stack = parameterClass.Stack;
            // The readonly Audience array keeps its reference, and only its two entries are
            // replaced from the source. Code already holding this array therefore sees the copied
            // values.
            for( int idx = 0; idx < 2; idx ++ )
            {
                Audience[ idx ] = parameterClass.Audience[ idx ];
            }

            return true;
        }

        // デフォルト値へ戻す
        public void SetDefault()
        {
            // デフォルト値設定
            SetSpace( SPACE_WIDTH_DEFAULT );

            // The stack starts at the origin with a zero angle.
            Stack.x_pos = STACK_XPOS_DEFAULT;
            Stack.y_pos = STACK_YPOS_DEFAULT;
            Stack.angle = STACK_ANGLE_DEFAULT;

            for( int idx = 0; idx < 2; idx ++ )
            {
                // Both audience areas start at the origin with zero vectors and _use 0.
                Audience[ idx ].x_pos = AUDIENCE_XPOS_DEFAULT;
                Audience[ idx ].y_pos = AUDIENCE_YPOS_DEFAULT;
                Audience[ idx ].x_vec = AUDIENCE_XVEC_DEFAULT;
                Audience[ idx ].y_vec = AUDIENCE_YVEC_DEFAULT;
                Audience[ idx ]._use  = AUDIENCE_USE_DEFAULT;
            }
        }

        // Spaceを設定する
        public void SetSpace( long space_width )
        {
            // Only the width is set; any other Space fields are left as they are.
            Space._width = space_width;
        }
    }
}
