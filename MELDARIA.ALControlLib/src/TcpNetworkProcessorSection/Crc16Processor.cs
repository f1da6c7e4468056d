using System;
using System.Diagnostics;

namespace MELDARIA.ALControlLib.TcpNetworkProcessorSection
{
	#region Crc16Processor
	/// <summary>
	/// Crc16統一処理クラスです。
	/// </summary>
	public sealed class Crc16Processor
	{
		/// <summary>
		/// Crc16Processorインスタンス
		/// </summary>
		private static Crc16Processor _unique = null;

		/// <summary>
		/// 初期化時に評価するスレッドロック用のオブジェクトインスタンス
		/// </summary> 
		private static object _lock = new object();

		/// <summary>
		/// テーブル
		/// </summary>
		private UInt16[] _table;

		#region Constructor

		/// <summary>
		/// インスタンスを取得します。
		/// 必要に応じて初期化処理がされます。
		/// </summary>
		/// <returns>Crc16Processor</returns>
		[DebuggerStepThrough]
		public static Crc16Processor GetInstance()
		{
			//アクセス保護しつつ、初期化を行う。
			if (_unique == null)
			{
				// _unique is not volatile here, unlike the other singletons; the lock guards
				// creation only.
				lock (_lock)
				{
					if (_unique == null)
					{
						_unique = new Crc16Processor();
					}
				}
			}
			return _unique;
		}

		/// <summary>
		/// Crc16のテーブルを保持します。
		/// </summary>
		private Crc16Processor()
		{
			_table = null;

			// The table is built once per process because the class is a singleton.
			this.CreateTable();

		}
		#endregion

		/// <summary>
		/// Crc16のテーブルを作成する
		/// </summary>
		private void CreateTable()
		{
			// Crc16のテーブルを作成する

			// 2 ^ 8(256) * 16(bit)をusedataとして作成
			this._table = new UInt16[Constant.TABLE_SIZE];

			// Crc16テーブルのカウント
			for (UInt16 tableIndex = 0; tableIndex < Constant.TABLE_SIZE; tableIndex++)
			{

				// Each entry is the CRC of one byte value from a zero start. For example, entry 0
				// stays 0.
				UInt16 crc = 0;				// crcの初期値設定
				UInt16 setBitPos = tableIndex;	// テーブルインデックスをbitシフトのベースとして使用

				// 1 byte分（8分割）の計算ループ
				for (Byte i = 0; i < Constant.SHIFT_LOOP_NUM; i++)
				{
					// (crc XOR setBitPos & 0x0001) = 1 で 
					// (crc >>1) XOR polynomial
					// shift差を XOR POLYNOMIALで計算
					if (((crc ^ setBitPos) & Constant.COMPARE_VAL) != 0)
					{
						// 0xA001 is the reflected form of the CRC-16 polynomial 0x8005, so bits
						// are processed least significant first.
						crc = (UInt16)((crc >> 1) ^ Constant.POLYNOMIAL);

					}
					else
					{
						crc = (UInt16)(crc >> 1);
					}
					setBitPos >>= 1;    //setBitPos自体を1bitシフト
				}
				this._table[tableIndex] = crc;  //作成したcrc値をテーブルに保持
			}
		}

		/// <summary>
		/// 受信の通知(p_data)の情報をCRC-16にテーブルで算出を行います。
		/// </summary>
		/// <param name="buffer">通知データ</param>
		/// <param name="front_offset">対象格納先～への配列数</param>
		/// <param name="length">比較の配列数</param>
		/// <returns>CRC-16(Crc16)の値</returns>
		public UInt16 Arithmetic(Byte[] buffer, Int32 front_offset, Int32 length)
		{
			// The CRC starts at 0 and has no final XOR. Bad arguments return 0, which cannot be
			// told apart from a real CRC of 0.
			UInt16 crc = 0;	// 返却用の算出値

			// 引数データの検査
			if (buffer == null || front_offset < 0 || length <= 0)
			{
				return crc;	// 返却のタイミング
			}

			// The offset plus the length is not checked against the buffer size, so a range past
			// the end throws IndexOutOfRangeException.
			for (Int32 bufferCount = 0; bufferCount < length; bufferCount++)
			{
				Int32 bufferIndex = front_offset + bufferCount;	// 演算用IDは渡されたfrontoffset + カウント数
																// 演算式
				Int32 tableRef = (byte)(crc ^ buffer[bufferIndex]);	//上記offset分のデータとcrcをxor比較

				//crcをシフトし、tableRefで参照したテーブルをXOR計算
				crc = (UInt16)((crc >> 8) ^ this._table[tableRef]);

			}
			return crc;
		}


		/// <summary>
		/// 通信関連の定数やenum、構造体を定義したクラスです。
		/// </summary>
		internal static class Constant
		{
			/// <summary>
			/// 順序通りの逆列番号
			/// </summary>
			public const UInt16 POLYNOMIAL = 40961;	// 0xA001

			/// <summary>
			/// 生成するテーブルサイズ
			/// </summary>
			public const Int32 TABLE_SIZE = 256;	// pow(2, 8)

			/// <summary>
			/// crc生成のbitシフトを行う数
			/// </summary>
			public const Int32 SHIFT_LOOP_NUM = 8;	// 8 bitシフト

			/// <summary>
			/// 最下位bitの比較値
			/// </summary>
			public const Int32 COMPARE_VAL = 1;

		}

	}
	#endregion
}
