/*
 * Serialises a ProjectParameter to and from a binary file: a 4-byte identification code, an 8-byte
 * version, then blocks made of a 4-byte ID, a 4-byte payload length and the payload. Import checks
 * the code and version, then reads block IDs until end of file and passes each block to a Read
 * method that consumes its whole payload; a failed block read resets the parameter with SetDefault
 * and returns false. Export formats every block into one in-memory buffer, reserving each length
 * field and patching it after the payload, then writes the buffer once. Every Read method's layout
 * must match its Write counterpart field for field.
 */
using System;
using System.IO;
using MELDARIA.ALControlLib.Common;
using MELDARIA.ALControlLib.MainControlProcessorSection;

namespace MELDARIA.ALControlLib.ProjectParameterSection
{
	/// <summary>
	/// Holds no state apart from _isImportProc, so one instance can be reused for several imports
	/// and exports. Each private Read method pairs with a Write method, and the two must agree on
	/// field order, field widths and reserved bytes, because the readers step through payloads by
	/// fixed offsets rather than by self-describing fields.
	/// </summary>
	public sealed class ProjectParameterIOProcessor
	{
		/// <summary>
		/// Keeps the lowest byte when ReadPresetGrouping and ReadStackSyncInfo unpack a 64-bit sync
		/// word one byte at a time.
		/// </summary>
		public const byte BYTE_MASK							= 0xFF;
		/// <summary>
		/// One byte's width in bits; the sync pack and unpack loops in this class shift by a
		/// literal 8 rather than by this constant.
		/// </summary>
		public const byte BYTE_SHIFT						= 8;

		/// <summary>
		/// Name maximums are passed to FormattingStringBlock on export, and on import the readers
		/// step past a name by this maximum plus 2. A name field therefore always occupies 98 bytes
		/// in the file, whatever the name's length, and changing a value here changes that record's
		/// layout on both sides.
		/// </summary>
		public const int PRJ_PARAMETER_BUNDLE_NAME_MAX				= 96;
		/// <summary>
		/// The password block uses the same maximum-plus-2 layout, and ReadSecurity's fixed
		/// 174-byte payload length depends on that 98-byte block.
		/// </summary>
		public const int PRJ_PARAMETER_SEQURITY_MANAGER_PASSWORD_MAX = 96;
		public const int PRJ_PARAMETER_SPEAKER_NAME_MAX 			= 96;
		public const int PRJ_PARAMETER_STACK_NAME_MAX 				= 96;
		public const int PRJ_PARAMETER_STACK_LINK_NAME_MAX 			= 96;
		public const int PRJ_PARAMETER_STACK_LINK_PRESET_NAME_MAX   = 96;

		/// <summary>
		/// Equals PRJ_PARAMETER_BLOCK_ID_SIZE plus PRJ_PARAMETER_BLOCK_SIZE, the 8 bytes that
		/// precede each block payload in the layout the Write methods build.
		/// </summary>
		public const int PRJ_PARAMETER_BLOCK_ID_BLOCK_SIZE = 8;
		/// <summary>
		/// Width of a block ID. The readers also use it as the width of the 4-byte length field
		/// that follows the ID, and ReadStackDetail uses it to step over a stack record's length
		/// prefix.
		/// </summary>
		public const int PRJ_PARAMETER_BLOCK_ID_SIZE		= 4;
		/// <summary>
		/// Width of a length field. Writers skip this many bytes after a block ID or record start,
		/// write the payload, then store the length in the gap.
		/// </summary>
		public const int PRJ_PARAMETER_BLOCK_SIZE			= 4;
		/// <summary>
		/// Used in the writers' length formula as the width of the block ID: payload length = end
		/// offset − (block start + 4) − 4.
		/// </summary>
		public const int PRJ_PARAMETER_PARAM_SIZE			= 4;

		public const int PRJ_PARAMETER_RESERVE_VALUE		= 0;

		//=================================================================================
		//データファイルステータス
		//=================================================================================
		public const uint IDENTIFY_CODE						= 0x414C3857;

		//------------------------------------------------------------
		//ブロックサイズ
		//------------------------------------------------------------
		public const int PRJ_PARAMETER_IDENTIFY_CODE_BLOCK			= 4;

		//------------------------------------------------------------
		//ブロックID
		//------------------------------------------------------------
		public const uint PRJ_PARAMETER_COMPLETE_BLOCK_ID			= 1;
		/// <summary>
		/// ReadBlockId returns this value on a null reader, a partial ID, a conversion failure or
		/// an exception, and Import then resets the parameter and returns false. A block whose
		/// stored ID is 0 is handled the same way. COMPLETE_BLOCK_ID (1) is returned when the ID
		/// read hits end of file, and a stored ID of 1 also ends the loop.
		/// </summary>
		public const uint PRJ_PARAMETER_ERROR_BLOCK_ID				= 0;

		//=================================================================================
		//バージョン情報
		//=================================================================================
		public const int PRJ_PARAMETER_VERSION_BLOCK				= 8;

		//=================================================================================
		//システムプリセット情報
		//=================================================================================
		public const uint PRJ_PARAMETER_SYSTEM_PRESET_BLOCK_ID		= 0xF1F1F1F1;
		/// <summary>
		/// Equals 10: the 4-byte ID, the 4-byte length and the 2-byte payload that
		/// WriteSystemPreset produces.
		/// </summary>
		public const int PRJ_PARAMETER_SYSTEM_PRESET_BLOCK			= 10;
		
		//=================================================================================
		//追加パラメータ情報
		//=================================================================================
		public const uint PRJ_PARAMETER_SYSTEM_PARAMETER_BLOCK_ID	= 0xFAFAFAFA;

		//=================================================================================
		//スタティックパラメータ情報
		//=================================================================================
		public const uint PRJ_PARAMETER_STATIC_PARAMETER_BLOCK_ID	= 0xF9F9F9F9;
		public const int PRJ_PARAMETER_STATIC_PARAMETER_BLOCK		= 17;

		//=================================================================================
		//Cobra-Net情報
		//=================================================================================
		public const uint PRJ_PARAMETER_COBRA_NET_BLOCK_ID 		= 0xF2F2F2F2;
		/// <summary>
		/// Equals the COBRA_NET block header alone: ID, length, a 2-byte ID counter and a 2-byte
		/// record count, before any records.
		/// </summary>
		public const int PRJ_PARAMETER_COBRA_NET_BLOCK			= 12;
		/// <summary>
		/// Bytes per COBRA_NET record: a 2-byte ID, a 2-byte bundle and a 98-byte name block.
		/// ReadCobraNet requires the payload after its 4-byte header to be exactly this times the
		/// record count.
		/// </summary>
		public const int PRJ_PARAMETER_COBRA_NET_BUNDLE_SIZE		= 102;
		/// <summary>
		/// The name block width: the 96-character maximum plus 2.
		/// </summary>
		public const int PRJ_PARAMETER_COBRA_NET_BUNDLE_NAME_SIZE	= 98;

		//=================================================================================
		//セキュリティ情報
		//=================================================================================
		public const uint PRJ_PARAMETER_SEQURITY_BLOCK_ID			= 0xF3F3F3F3;
		public const int PRJ_PARAMETER_SEQURITY_SIZE				= 10;
		/// <summary>
		/// Width of the fields that ReadSecurityFiltering parses. ReadSecurity steps over this
		/// fixed amount afterwards instead of using the bytes actually consumed, so the password is
		/// always read at payload offset 76 (2 + 74).
		/// </summary>
		public const int PRJ_PARAMETER_SEQURITY_FILTERING_SIZE		= 74;
		/// <summary>
		/// The password block width, 96 plus 2; 2 + 74 + 98 gives the 174-byte payload that
		/// ReadSecurity requires.
		/// </summary>
		public const int PRJ_PARAMETER_SEQURITY_MANAGER_SIZE		= 98;
		
		/// <summary>
		/// Equals the 8 header bytes plus that 174-byte payload.
		/// </summary>
		public const int PRJ_PARAMETER_SEQURITY_BLOCK				= 182;

		/// <summary>
		/// On import only a stored mode byte equal to 1 turns security on, and any other value
		/// reads as off. Export writes 1 or 0.
		/// </summary>
		public const byte PRJ_PARAMETER_SEQURITY_MODE_ON			= 1;
		public const byte PRJ_PARAMETER_SEQURITY_MODE_OFF			= 0;
	
		//=================================================================================
		//ログフィルタリング情報
		//=================================================================================
		public const uint PRJ_PARAMETER_LOG_FILTERING_BLOCK_ID		= 0xF4F4F4F4;
		/// <summary>
		/// Equals the 8 header bytes plus the 14-byte payload.
		/// </summary>
		public const int PRJ_PARAMETER_LOG_FILTERING_BLOCK			= 22;
		/// <summary>
		/// ReadLogFilter rejects any other payload length. Layout: 2 reserved zero bytes, 10 flag
		/// bytes, then 2 more reserved zero bytes.
		/// </summary>
		public const int PRJ_PARAMETER_LOG_FILTERING_SIZE			= 14;

		//=================================================================================
		//インピーダンスフィルタリング
		//=================================================================================
		public const uint PRJ_PARAMETER_IMPEDIMENT_FILTERING_BLOCK_ID	= 0xF5F5F5F5;
		/// <summary>
		/// Equals the 8 header bytes plus the 12-byte payload.
		/// </summary>
		public const int PRJ_PARAMETER_IMPEDIMENT_FILTERING_BLOCK		= 20;
		/// <summary>
		/// The only payload length ReadImpedimentFilter accepts: 8 setting bytes followed by 4
		/// reserved zero bytes.
		/// </summary>
		public const int PRJ_PARAMETER_IMPEDIMENT_FILTERING_SIZE		= 12;
	
		
		//=================================================================================
		//スピーカ情報
		//=================================================================================
		public const uint PRJ_PARAMETER_SPEAKER_BLOCK_ID				= 0xF6F6F6F6;
		/// <summary>
		/// Equals the speaker block header: ID, length, a 4-byte field written as zero, a 2-byte ID
		/// counter and a 2-byte speaker count.
		/// </summary>
		public const int PRJ_PARAMETER_SPEAKER_BLOCK					= 16;
		/// <summary>
		/// The minimum a speaker record's own length prefix must show in ReadSpeakerDetail; a
		/// shorter record fails the whole import. The length is only checked and is not used to
		/// step, so the sub-parsers must consume exactly what WriteSpeakerDetail produced.
		/// </summary>
		public const int PRJ_PARAMETER_SPEAKER_DETAILS_SIZE				= 378;
		/// <summary>
		/// The speaker name block: 96 plus 2.
		/// </summary>
		public const int PRJ_PARAMETER_SPEAKER_DETAILS_NAME_SIZE		= 98;
			
		//------------------------------------------------------------
		//連動スピーカユニット情報
		//------------------------------------------------------------
		public const int PRJ_PARAMETER_LINK_SPEAKER_UNIT_BLOCK			= 16;
		
		/// <summary>
		/// The flag opens the 16-byte link section: flag byte, reserved byte, 2-byte link ID,
		/// 8-byte MAC address and 4-byte IP address. Export writes ENABLE for a linked speaker. On
		/// import only an exact DISABLE byte reads as unlinked, and every other byte value reads as
		/// linked.
		/// </summary>
		public const byte PRJ_PARAMETER_SPEAKER_LINK_ENABLE				= 0x01;
		public const byte PRJ_PARAMETER_SPEAKER_LINK_DISABLE			= 0x00;

		//------------------------------------------------------------
		//プリセット情報
		//------------------------------------------------------------		
		public const int PRJ_PARAMETER_PRESET_TIMESTAMP_SIZE			= 256;
		
		public const int PRJ_PARAMETER_PRESET_STATIC_SIZE				= 2;
		public const int PRJ_PARAMETER_PRESET_STATIC_ID_SIZE			= 2;

		public const int PRJ_PARAMETER_PRESET_STATIC_PARAMETER_ITEM_COUNT	= 1;

		public const int PRJ_PARAMETER_PRESET_FILTER_ID_SIZE			= 2;
		
		public const int PRJ_PARAMETER_PRESET_DYNAMIC_SIZE				= 2;

		/// <summary>
		/// Returned by GetWritePresetGroupingSize. The grouping data that WritePresetGrouping
		/// actually emits is 8 bytes per preset and is not sized from this value.
		/// </summary>
		public const int PRJ_PARAMETER_PRESET_GROUPING_SIZE				= 256;

		//=================================================================================
		//スタック情報
		//=================================================================================
		public const uint PRJ_PARAMETER_STACK_BLOCK_ID					= 0xF7F7F7F7;
		/// <summary>
		/// Equals the stack block header: ID, length, a 2-byte ID counter and a 2-byte stack count.
		/// </summary>
		public const int PRJ_PARAMETER_STACK_BLOCK						= 12;
		public const int PRJ_PARAMETER_STACK_DETAILS_SIZE				= 330;
		public const int PRJ_PARAMETER_STACK_BASE_SIZE					= 118;
		/// <summary>
		/// The stack name block: 96 plus 2.
		/// </summary>
		public const int PRJ_PARAMETER_STACK_DETAILS_NAME_SIZE			= 98;

		/// <summary>
		/// WriteStackSyncInfo stores ENABLE for a synchronised flag and DISABLE otherwise;
		/// ReadStackSyncInfo treats only a byte equal to 1 as true.
		/// </summary>
		public const byte PRJ_PARAMETER_SYNC_INFO_ENABLE				= 0x01;
		public const byte PRJ_PARAMETER_SYNC_INFO_DISABLE				= 0x00;

		public const int PRJ_PARAMETER_ROUTING_SIZE						= 16;
		public const int PRJ_PARAMETER_STEERING_SIZE					= 54;
		public const int PRJ_PARAMETER_AUDIENCE_SIZE					= 18;
		public const int PRJ_PARAMETER_STEERING_SIMULATE_SIZE			= 640;
		public const int PRJ_PARAMETER_PRESET_SIMULATE_SIZE				= 20;
		public const int PRJ_PARAMETER_BEAM_SIMULATE_SIZE = 10;

		//=================================================================================
		//スタック連動情報
		//=================================================================================
		public const uint PRJ_PARAMETER_STACK_LINK_BLOCK_ID			= 0xF8F8F8F8;
		/// <summary>
		/// Equals the stack-link block header: ID, length, a 2-byte ID counter and a 2-byte group
		/// count.
		/// </summary>
		public const int PRJ_PARAMETER_STACK_LINK_BLOCK				= 12;
		public const int PRJ_PARAMETER_STACK_LINK_DETAILS_SIZE		= 114;
		/// <summary>
		/// Group names and group-preset names both use a 96-plus-2 name block.
		/// </summary>
		public const int PRJ_PARAMETER_STACK_LINK_DETAILS_NAME_SIZE	= 98;
		/// <summary>
		/// Each group preset entry starts with a 1-byte preset number, followed by one reserved
		/// byte and then the name block, 100 bytes in all.
		/// </summary>
		public const int PRJ_PARAMETER_STACK_LINK_PRESET_NO_SIZE	= 1;
		public const int PRJ_PARAMETER_STACK_LINK_RESERVE_SIZE		= 1;

		/// <summary>
		/// Loop condition for Import's block loop. It is set to true just before the first block ID
		/// is read and cleared only when ReadBlockId reports completion, so any early return leaves
		/// it true until the next Import sets it again.
		/// </summary>
		private bool _isImportProc = false;

		/// <summary>
		/// Loads a project file into prjParameter and returns true on success. The parameter is
		/// reset with SetDefault first, so blocks absent from the file keep their defaults. Failed
		/// code or version checks, failed block reads, error block IDs and exceptions all reset it
		/// again. The stack-link block must come after the stack block, because
		/// ReadStackLinkEndProc resolves each group's stacks against the stacks already in
		/// StackManager.
		/// </summary>
		public bool Import( string filepath , ProjectParameter prjParameter )
		{
			// The catch below turns any exception, including a missing or unreadable file reported
			// by File.OpenRead, into a reset parameter and false.
			try
			{
				// Called before the file is opened, so a file that fails to open still leaves the
				// parameter in its default state.
				prjParameter.SetDefault();
				// The using blocks close the reader and the file before the post-processing loop
				// below runs.
				using(System.IO.Stream wStream = File.OpenRead(filepath))
				{
					// BinaryReader is used only for Read(byte[], int, int); all decoding happens
					// in the helper classes on raw byte arrays.
					using(BinaryReader rfile = new BinaryReader(wStream))
					{
						//=============================================================================
						//データファイル識別コード
						//=============================================================================
						if(!ReadDataFileIdCode(rfile))
						{
							prjParameter.SetDefault();
							return false;
						}

						//=============================================================================
						//バージョン情報
						//=============================================================================
						if(!ReadVersion(rfile))
						{
							prjParameter.SetDefault();
							return false;
						}
						
						// The identification code and version have consumed the first 12 bytes, so
						// the stream now sits at the first block ID.
						_isImportProc = true;
						uint block = 0;
						do
						{
							// Each Read method below consumes the 4-byte length and the whole
							// payload it announces, so the next ReadBlockId starts exactly at the
							// following block ID even when a reader ignores trailing payload
							// bytes.
							block = ReadBlockId(rfile);
							switch(block)
							{
								// Reached at end of file. Clearing the flag and then continuing
								// jumps to the do-while condition, which is now false, so the loop
								// ends normally and the code after the using blocks runs.
								case PRJ_PARAMETER_COMPLETE_BLOCK_ID: 
									_isImportProc = false;
									continue;

								// Covers a partial ID, a conversion failure, an exception in
								// ReadBlockId and a stored ID of 0.
								case PRJ_PARAMETER_ERROR_BLOCK_ID:
									prjParameter.SetDefault();
									return false;
							
							
								//=============================================================================
								//追加パラメータ
								//=============================================================================
								case PRJ_PARAMETER_SYSTEM_PARAMETER_BLOCK_ID:
									// The system parameter block carries the project timestamp in
									// the first 8 bytes of its payload.
									if(!ReadSystemParameter(rfile, prjParameter))
									{
										prjParameter.SetDefault();
										return false;
									}
									continue;

								//=================================================================================
								//システムプリセット情報
								//=================================================================================
								case PRJ_PARAMETER_SYSTEM_PRESET_BLOCK_ID:
									// Sets SystemPresetManager._current, which the loop after the
									// file is closed copies into every group.
									if(!ReadSystemPreset(rfile, prjParameter))
									{
										prjParameter.SetDefault();
										return false;
									}
									continue;
							
								//=================================================================================
								//スタティックパラメータ情報
								//=================================================================================
								case PRJ_PARAMETER_STATIC_PARAMETER_BLOCK_ID:
									if(!ReadStaticParameter(rfile, prjParameter))
									{
										prjParameter.SetDefault();
										return false;
									}
									continue;
							
								//=================================================================================
								//Cobra-Net情報
								//=================================================================================
								case PRJ_PARAMETER_COBRA_NET_BLOCK_ID:
									// ReadCobraNet calls SetDefault on CobraNetManager before
									// adding the records from this block.
									if(!ReadCobraNet(rfile, prjParameter))
									{
										prjParameter.SetDefault();
										return false;
									}
									continue;
							
								//=================================================================================
								//セキュリティ情報
								//=================================================================================
								case PRJ_PARAMETER_SEQURITY_BLOCK_ID:
									// Requires an exact 174-byte payload.
									if(!ReadSecurity(rfile, prjParameter))
									{
										prjParameter.SetDefault();
										return false;
									}
									continue;
							
								//=================================================================================
								//ログフィルタリング情報
								//=================================================================================
								case PRJ_PARAMETER_LOG_FILTERING_BLOCK_ID:
									// Requires an exact 14-byte payload.
									if(!ReadLogFilter(rfile, prjParameter))
									{
										prjParameter.SetDefault();
										return false;
									}
									continue;
							

								//------------------------------------------------------------
								//インピーダンスチェックフィルタ情報
								//------------------------------------------------------------
								case PRJ_PARAMETER_IMPEDIMENT_FILTERING_BLOCK_ID:
									// Requires an exact 12-byte payload.
									if(!ReadImpedimentFilter(rfile, prjParameter))
									{
										prjParameter.SetDefault();
										return false;
									}
									continue;
							
								//=================================================================================
								//スピーカ情報
								//=================================================================================
								case PRJ_PARAMETER_SPEAKER_BLOCK_ID:
									// Speakers are appended to SpkManager through ListAdd; a
									// rejected add fails the import.
									if(!ReadSpeakerInfo(rfile, prjParameter))
									{
										prjParameter.SetDefault();
										return false;
									}
									continue;
							
								//=================================================================================
								//スタック情報
								//=================================================================================
								case PRJ_PARAMETER_STACK_BLOCK_ID:
									// Must come before the stack-link block, whose reader looks up
									// the stacks added here.
									if(!ReadStackInfo(rfile, prjParameter))
									{
										prjParameter.SetDefault();
										return false;
									}
									continue;
							
								//=================================================================================
								//スタック連動情報
								//=================================================================================
								case PRJ_PARAMETER_STACK_LINK_BLOCK_ID:
									// Removes all existing groups first, then rebuilds them and
									// their synchronised speaker lists from the stacks already
									// loaded.
									if(!ReadStackLink(rfile, prjParameter))
									{
										prjParameter.SetDefault();
										return false;
									}
									continue;

								// A block's length is read only by that block's own Read method,
								// so an unrecognised block cannot be stepped over and the import
								// stops here with false.
								default:
									return false;
							}
						}
						while(_isImportProc);
					}
				}

				// Runs only after a complete read. Each group's current preset number is set from
				// the system preset block's value, matching WriteSystemPreset, which writes the
				// default group's number. Without a system preset block in the file, the value is
				// whatever SetDefault left in SystemPresetManager.
				foreach(CircleInformation ci in prjParameter.CircleManager.ListCircleInformation)
				{
					ci._currentPresetNumber = prjParameter.SystemPresetManager._current;
				}
				
				return true;
			}
			catch
			{
				// SetDefault has its own try so an exception while resetting cannot escape; the
				// result is false either way.
				try{ prjParameter.SetDefault(); }
				catch{}
				return false;
			}
		}

		/// <summary>
		/// Convenience overload: Path.Combine joins the folder and file name, then the main Import
		/// does all the work.
		/// </summary>
		public bool Import( string path , string filename , ProjectParameter prjParameter )
		{
			return Import(System.IO.Path.Combine(path , filename) , prjParameter);
		}

		//------------------------------------------------------------------------------------------------
		//説明：データファイル識別コード読み込み
		//------------------------------------------------------------------------------------------------
		private bool ReadDataFileIdCode( System.IO.BinaryReader rfile )
		{
			// Reads the first 4 bytes and returns true only if they decode to IDENTIFY_CODE. A
			// file shorter than 4 bytes, a decode failure or any exception gives false.
			if(rfile == null)
			{
				return false;
			}

			try
			{
				byte[] readBufferID = new byte[ProjectParameterIOProcessor.PRJ_PARAMETER_IDENTIFY_CODE_BLOCK];
				//------------------------------------------------------------------------------------
				//読み込み
				//------------------------------------------------------------------------------------
				int readSize = rfile.Read(readBufferID , 0 , ProjectParameterIOProcessor.PRJ_PARAMETER_IDENTIFY_CODE_BLOCK);
				// A short read means the file is too small to contain the identification code.
				if(readSize != ProjectParameterIOProcessor.PRJ_PARAMETER_IDENTIFY_CODE_BLOCK)
				{
					return false;
				}

				//------------------------------------------------------------------------------------
				//フォーマット変換：認識コード
				//------------------------------------------------------------------------------------
				uint identifyCode;
				// Decoded with ConvertIdentifyCodeFormat2Value, the counterpart of
				// FormattingIdentifyCode used by WriteDataFileIdCode, instead of the generic
				// byte-order helper.
				int result = ConvertControlFormatProcessor.ConvertIdentifyCodeFormat2Value(out identifyCode , readBufferID , 0);
				if(result == -1)
				{
					return false;
				}

				// Any other 4-byte value rejects the file before any block is parsed.
				if(ProjectParameterIOProcessor.IDENTIFY_CODE != identifyCode)
				{
					return false;
				}
			}
			catch
			{
				return false;
			}
			return true;
		}

		//------------------------------------------------------------------------------------------------
		//説明：バージョン情報読み込み
		//------------------------------------------------------------------------------------------------
		private bool ReadVersion( System.IO.BinaryReader rfile )
		{
			// Reads the 8 bytes after the identification code as an unsigned 64-bit value and
			// accepts the file only if it equals the running application's SystemConfig.Version,
			// the same value WriteVersion stores. A file carrying any other version is rejected
			// outright, because no conversion path exists here.
			if(rfile == null)
			{
				return false;
			}

			try
			{
				byte[] readBuffer = new byte[ProjectParameterIOProcessor.PRJ_PARAMETER_VERSION_BLOCK];
				//------------------------------------------------------------------------------------
				//読み込み
				//------------------------------------------------------------------------------------
				int readSize = rfile.Read(readBuffer , 0 , ProjectParameterIOProcessor.PRJ_PARAMETER_VERSION_BLOCK);
				// A file with a valid code but fewer than 8 further bytes fails here.
				if(readSize != ProjectParameterIOProcessor.PRJ_PARAMETER_VERSION_BLOCK)
				{
					return false;
				}

				//------------------------------------------------------------------------------------
				//フォーマット変換：バージョン情報
				//------------------------------------------------------------------------------------
				ulong version;
				int result = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned64Value(out version , readBuffer , 0);
				if(result == -1)
				{
					return false;
				}

				// Reaching the application parameters goes through MainControlProcessor's
				// singleton; an exception there is caught below and gives false.
				if(!GetAppParameter().SystemConfig.Version.Equals(version))
				{
					return false;
				}
			}
			catch
			{
				return false;
			}
			return true;
		}

		//=================================================================================
		//追加パラメータ入力
		//=================================================================================
		private bool ReadSystemParameter( System.IO.BinaryReader rfile , ProjectParameter prjParameter )
		{
			// Reads the system parameter block's length and payload and takes the timestamp from
			// the payload's first 8 bytes. The whole payload is read even when it is longer than 8
			// bytes, so extra trailing bytes are consumed rather than misread as the next block
			// ID.
			if(rfile == null)
			{
				return false;
			}

			try
			{
				// Buffer for this block's length field; it is sized with the block ID width, which
				// is also 4.
				byte[] readBufferSize = new byte[ProjectParameterIOProcessor.PRJ_PARAMETER_BLOCK_ID_SIZE];
				//------------------------------------------------------------------------------------
				//読み込み
				//------------------------------------------------------------------------------------
				int readSize = rfile.Read(readBufferSize , 0 , ProjectParameterIOProcessor.PRJ_PARAMETER_BLOCK_ID_SIZE);
				if(readSize != ProjectParameterIOProcessor.PRJ_PARAMETER_BLOCK_ID_SIZE)
				{
					return false;
				}

				//------------------------------------------------------------------------------------
				//フォーマット変換：ブロックサイズ
				//------------------------------------------------------------------------------------
				uint blockSize;
				int result = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned32Value(out blockSize , readBufferSize , 0);
				// A zero length is rejected, so every accepted block has a payload.
				if((result == -1) || (blockSize == 0))
				{
					return false;
				}

				// Allocated from the file's length field. A length larger than the rest of the
				// file fails the readSize check below or throws while allocating, and both end in
				// false.
				byte[] readBufferSysPam = new byte[blockSize];
				readSize = rfile.Read(readBufferSysPam , 0 , (int)blockSize);
				// BinaryReader.Read returns fewer bytes at end of file; anything short of the
				// declared length fails the block.
				if(readSize != (int)blockSize)
				{
					return false;
				}

				ulong timestamp;
				// Only the first 8 payload bytes are decoded, as an unsigned 64-bit timestamp.
				result = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned64Value(out timestamp , readBufferSysPam , 0);
				if(result == -1)
				{
					return false;
				}
				prjParameter.SystemParameterManager.TimeStamp = timestamp;
			}
			catch
			{
				return false;
			}
			return true;
		}

		//------------------------------------------------------------------------------------------------
		//説明：ブロックID読み込み
		//------------------------------------------------------------------------------------------------
		private uint ReadBlockId( System.IO.BinaryReader rfile )
		{
			// Returns the next block ID, or COMPLETE_BLOCK_ID when nothing is left to read, or
			// ERROR_BLOCK_ID on a null reader, a partial ID, a decode failure or an exception.
			// Starting from the error value means any exit that sets nothing else reports an
			// error.
			uint blockId = PRJ_PARAMETER_ERROR_BLOCK_ID;
			if(rfile == null)
			{
				return blockId;
			}

			try
			{
				byte[] readBufferID = new byte[ProjectParameterIOProcessor.PRJ_PARAMETER_BLOCK_ID_SIZE];
				//------------------------------------------------------------------------------------
				//読み込み
				//------------------------------------------------------------------------------------
				int readSize = rfile.Read(readBufferID , 0 , ProjectParameterIOProcessor.PRJ_PARAMETER_BLOCK_ID_SIZE);
				// Zero bytes means the stream ended exactly on a block boundary, which is the
				// normal end of a file; Export writes no terminator block.
				if(readSize == 0)
				{
					blockId = PRJ_PARAMETER_COMPLETE_BLOCK_ID;
					return blockId;
				}

				// One to three bytes means the file was cut inside a block ID.
				if(readSize != ProjectParameterIOProcessor.PRJ_PARAMETER_BLOCK_ID_SIZE)
				{
					blockId = PRJ_PARAMETER_ERROR_BLOCK_ID;
					return blockId;
				}

				//------------------------------------------------------------------------------------
				//フォーマット変換：ブロックID
				//------------------------------------------------------------------------------------
				int result = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned32Value(out blockId , readBufferID , 0);				
				if(result == -1)
				{
					blockId = PRJ_PARAMETER_ERROR_BLOCK_ID;
					return blockId;
				}
			}
			catch
			{
				blockId = PRJ_PARAMETER_ERROR_BLOCK_ID;
				return blockId;
			}
			return blockId;
		}

		//------------------------------------------------------------------------------------------------
		//説明：アプリケーションパラメータ取得
		//------------------------------------------------------------------------------------------------
		private AppParameterSection.AppParameter GetAppParameter()
		{
			// Reaches the application parameters through MainControlProcessor's singleton. Both
			// ReadVersion and WriteVersion use it, so the version written and the version required
			// are the same value.
			return MainControlProcessor.GetInstance().AppParameterInterface.Parameter;
		}
		
		//=================================================================================
		//システムプリセット情報の読み込み
		//=================================================================================
		private bool ReadSystemPreset( System.IO.BinaryReader rfile , ProjectParameter prjParameter )
		{
			// Reads the system preset block and stores the payload's first 2 bytes as
			// SystemPresetManager._current; any further payload bytes are consumed and ignored.
			// Export fills this block from the default group's current preset number, and Import
			// later copies the value into every group.
			if((rfile == null) || (prjParameter == null))
			{
				return false;
			}

			try
			{
				byte[] readBufferSize = new byte[ProjectParameterIOProcessor.PRJ_PARAMETER_BLOCK_ID_SIZE];
				//------------------------------------------------------------------------------------
				//読み込み
				//------------------------------------------------------------------------------------
				int readSize = rfile.Read(readBufferSize , 0 , ProjectParameterIOProcessor.PRJ_PARAMETER_BLOCK_ID_SIZE);
				if(readSize != ProjectParameterIOProcessor.PRJ_PARAMETER_BLOCK_ID_SIZE)
				{
					return false;
				}

				//------------------------------------------------------------------------------------
				//フォーマット変換：ブロックサイズ
				//------------------------------------------------------------------------------------
				uint blockSize;
				int result = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned32Value(out blockSize , readBufferSize , 0);
				if((result == -1) || (blockSize == 0))
				{
					return false;
				}

				byte[] readBufferPre = new byte[blockSize];
				readSize = rfile.Read(readBufferPre , 0 , (int)blockSize);
				if(readSize != (int)blockSize)
				{
					return false;
				}

				ushort current;
				result = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned16Value(out current , readBufferPre , 0);
				if(result == -1)
				{
					return false;
				}
				prjParameter.SystemPresetManager._current = current;
			}
			catch
			{
				return false;
			}
			return true;
		}

		//=================================================================================
		//スタティックパラメータ情報の読み込み
		//=================================================================================
		private bool ReadStaticParameter( System.IO.BinaryReader rfile , ProjectParameter prjParameter )
		{
			// Payload layout: 8-byte timestamp, power-on memory byte, latency byte, resolution
			// byte, then priority bytes. The priority copy is clipped to the smaller of the
			// Priority array and the bytes left, so a short payload leaves the tail of Priority
			// untouched and a long one ignores the excess. Example: with a 4-byte Priority array
			// and a 13-byte payload, the copy starts at offset 11 and takes only 2 bytes.
			if((rfile == null) || (prjParameter == null))
			{
				return false;
			}

			try
			{
				byte[] readBufferSize = new byte[ProjectParameterIOProcessor.PRJ_PARAMETER_BLOCK_ID_SIZE];

				//------------------------------------------------------------------------------------
				//読み込み
				//------------------------------------------------------------------------------------
				int readSize = rfile.Read(readBufferSize , 0 , ProjectParameterIOProcessor.PRJ_PARAMETER_BLOCK_ID_SIZE);
				if(readSize != ProjectParameterIOProcessor.PRJ_PARAMETER_BLOCK_ID_SIZE)
				{
					return false;
				}

				//------------------------------------------------------------------------------------
				//フォーマット変換：ブロックサイズ
				//------------------------------------------------------------------------------------
				uint blockSize;
				int result = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned32Value(out blockSize , readBufferSize , 0);
				if((result == -1) || (blockSize == 0))
				{
					return false;
				}

				byte[] readBufferStaticPam = new byte[blockSize];
				//------------------------------------------------------------------------------------
				//読み込み
				//------------------------------------------------------------------------------------
				readSize = rfile.Read(readBufferStaticPam , 0 , (int)blockSize);
				if(readSize != (int)blockSize)
				{
					return false;
				}
				int localOffset = 0;
				ulong timeStamp;
				result = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned64Value(out timeStamp , readBufferStaticPam , localOffset);
				if(result == -1)
				{
					return false;
				}
				prjParameter.StaticParameterManager._timeStamp = timeStamp;
				localOffset += 8;

				// These single-byte reads index the buffer directly; a payload shorter than 11
				// bytes throws IndexOutOfRangeException, which the catch below turns into false.
				prjParameter.StaticParameterManager.PowerOnMemoryConfigure.Pom = readBufferStaticPam[localOffset++];
				prjParameter.StaticParameterManager.RouteCobraCfg.Latency = readBufferStaticPam[localOffset++];
				prjParameter.StaticParameterManager.RouteCobraCfg.Resolution = readBufferStaticPam[localOffset++];
				// Array.Copy writes into the existing Priority array, so that array's length, set
				// elsewhere, decides how many bytes can be restored.
				Array.Copy(readBufferStaticPam , localOffset , prjParameter.StaticParameterManager.RouteCobraCfg.Priority , 0 , Math.Min(prjParameter.StaticParameterManager.RouteCobraCfg.Priority.Length , (readBufferStaticPam.Length - localOffset)));
			}
			catch
			{
				return false;
			}
			return true;
		}

		//=================================================================================
		//Cobra-Net情報の読み込み
		//=================================================================================
		private bool ReadCobraNet( System.IO.BinaryReader rfile , ProjectParameter prjParameter )
		{
			// Payload layout: a 2-byte ID counter, a 2-byte record count, then that many 102-byte
			// records. The length must match the count exactly, so a padded or truncated block is
			// rejected. Example: 3 records require a payload of 4 + 3 × 102 = 310 bytes.
			if((rfile == null) || (prjParameter == null))
			{
				return false;
			}

			try
			{
				byte[] readBufferSize = new byte[ProjectParameterIOProcessor.PRJ_PARAMETER_BLOCK_ID_SIZE];

				//------------------------------------------------------------------------------------
				//読み込み
				//------------------------------------------------------------------------------------
				int readSize = rfile.Read(readBufferSize , 0 , ProjectParameterIOProcessor.PRJ_PARAMETER_BLOCK_ID_SIZE);
				if(readSize != ProjectParameterIOProcessor.PRJ_PARAMETER_BLOCK_ID_SIZE)
				{
					return false;
				}

				//------------------------------------------------------------------------------------
				//フォーマット変換：ブロックサイズ
				//------------------------------------------------------------------------------------
				uint blockSize;
				int result = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned32Value(out blockSize , readBufferSize , 0);
				if((result == -1) || (blockSize == 0))
				{
					return false;
				}

				byte[] readBufferCobNet = new byte[blockSize];
				//------------------------------------------------------------------------------------
				//読み込み
				//------------------------------------------------------------------------------------
				readSize = rfile.Read(readBufferCobNet , 0 , (int)blockSize);
				if(readSize != (int)blockSize)
				{
					return false;
				}
				// Offsets from here on are within the payload buffer; the stream is already past
				// the whole block.
				int localOffset = 0;
				ushort id;
				result = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned16Value(out id , readBufferCobNet , localOffset);
				if(result == -1)
				{
					return false;
				}
				localOffset += 2;

				ushort bundleCalc;
				result = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned16Value(out bundleCalc , readBufferCobNet , localOffset);
				if(result == -1)
				{
					return false;
				}

				// SetDefault is called on CobraNetManager after both header fields decode but
				// before the size check, so a size mismatch returns false with the manager already
				// reset; Import then resets the whole parameter anyway.
				prjParameter.CobraNetManager.SetDefault();

				// The ID counter is taken from the file as stored, not recomputed from the record
				// IDs.
				prjParameter.CobraNetManager._idCounter	= id;
				localOffset += 2;

				// Both sides are compared as long, so subtracting the int offset from the unsigned
				// block size cannot wrap.
				if(((long)blockSize - localOffset) != ((long)(ProjectParameterIOProcessor.PRJ_PARAMETER_COBRA_NET_BUNDLE_SIZE * bundleCalc)))
				{
					return false;
				}

				// A count of zero is valid and skips the record reader, which itself refuses a
				// zero count.
				if(bundleCalc != 0)
				{
					bool returnResult = ReadCobraNetVariable(bundleCalc , readBufferCobNet , localOffset , prjParameter);
					if(returnResult == false)
					{
						return false;
					}
				}
			}
			catch
			{
				return false;
			}
			return true;
		}

		//=================================================================================
		//Cobra-Net情報の読み込み（可変部）
		//=================================================================================
		private bool ReadCobraNetVariable( ushort recordNum , byte[] readBuffer , int offset , ProjectParameter prjParameter )
		{
			// Parses recordNum records starting at offset, each a 2-byte ID, a 2-byte bundle and a
			// name block, and adds each to CobraNetManager with ListSet. Offset 0 is refused
			// because records always follow the 4-byte header.
			if((recordNum == 0) || (readBuffer.Length == 0) || (offset == 0) || (prjParameter == null))
			{
				return false;
			}

			try
			{
				for(int i = 0;i < recordNum;i++)
				{
					// A new object per record, so every list entry is a separate instance.
					CobraInputInformation cobraInputInfo = new CobraInputInformation();
					cobraInputInfo.SetDefault();

					ushort id;
					int conversionResult = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned16Value(out id , readBuffer , offset);
					if(conversionResult == -1)
					{
						return false;
					}
					cobraInputInfo._id = id;
					offset += 2;

					ushort bundle;
					conversionResult = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned16Value(out bundle , readBuffer , offset);
					if(conversionResult == -1)
					{
						return false;
					}
					cobraInputInfo._bundle = bundle;
					offset += 2;

					string name;
					// The string helper's result is only checked for -1; the offset is advanced by
					// the fixed name block width at the end of the loop instead.
					conversionResult = ConvertControlFormatProcessor.ConvertStringFormat2Value(out name , readBuffer , offset);
					if(conversionResult == -1)
					{
						return false;
					}
					cobraInputInfo._name = name;

					// A false result from ListSet fails the whole block.
					bool returnResult = prjParameter.CobraNetManager.ListSet(cobraInputInfo);
					if(returnResult == false)
					{
						return false;
					}

					// Steps past the 98-byte name block. Together with the 4 bytes read above,
					// each record advances 102 bytes, the size ReadCobraNet checked against the
					// count.
					offset += ProjectParameterIOProcessor.PRJ_PARAMETER_BUNDLE_NAME_MAX + 2;
				}
			}
			catch
			{
				return false;
			}
			return true;
		}

		//=================================================================================
		//セキュリティ情報の読み込み
		//=================================================================================
		private bool ReadSecurity( System.IO.BinaryReader rfile , ProjectParameter prjParameter )
		{
			// Reads the security block, whose payload must be exactly 174 bytes: a mode byte, a
			// reserved byte, 74 bytes of filter settings, then the 98-byte password block. The
			// filter settings and password are parsed by helpers that take their start offset by
			// value, so this method alone decides where each part begins.
			if((rfile == null) || (prjParameter == null))
			{
				return false;
			}

			try
			{
				byte[] readBufferSize = new byte[ProjectParameterIOProcessor.PRJ_PARAMETER_BLOCK_ID_SIZE];

				//------------------------------------------------------------------------------------
				//読み込み
				//------------------------------------------------------------------------------------
				int readSize = rfile.Read(readBufferSize , 0 , ProjectParameterIOProcessor.PRJ_PARAMETER_BLOCK_ID_SIZE);
				if(readSize != ProjectParameterIOProcessor.PRJ_PARAMETER_BLOCK_ID_SIZE)
				{
					return false;
				}

				//------------------------------------------------------------------------------------
				//フォーマット変換：ブロックサイズ
				//------------------------------------------------------------------------------------
				uint blockSize;
				int result = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned32Value(out blockSize , readBufferSize , 0);
				if((result == -1) || (blockSize == 0))
				{
					return false;
				}

				byte[] readBufferSecur = new byte[blockSize];
				readSize = rfile.Read(readBufferSecur , 0 , (int)blockSize);
				if(readSize != (int)blockSize)
				{
					return false;
				}

				int localOffset = 0;
				// Checked after the payload has been read, so a wrong length still leaves the
				// stream at the next block ID before false is returned.
				if(blockSize != 174)
				{
					return false;
				}

				bool security = false;
				// Only 1 means on; the reserved byte after the mode byte is skipped unread.
				if(readBufferSecur[localOffset] == PRJ_PARAMETER_SEQURITY_MODE_ON)
				{
					security = true;
				}
				prjParameter.SecurityManager._securityMode = security;
				localOffset += 1;
				localOffset += 1;

				//------------------------------------------------------------------------------------
				//セキュリティ情報
				//------------------------------------------------------------------------------------
				bool filtering = ReadSecurityFiltering(localOffset , readBufferSecur , prjParameter);
				if(filtering == false)
				{
					return false;
				}
				// The step is the fixed 74 bytes, independent of how far ReadSecurityFiltering
				// actually read.
				localOffset += PRJ_PARAMETER_SEQURITY_FILTERING_SIZE;

				//------------------------------------------------------------------------------------
				//セキュリティ管理側情報
				//------------------------------------------------------------------------------------
				bool mgroup = ReadSecurityPassword(localOffset , readBufferSecur , prjParameter);
				if(mgroup == false)
				{
					return false;
				}
			}
			catch
			{
				return false;
			}
			return true;
		}

		//=================================================================================
		//セキュリティ情報の読み込み
		//=================================================================================
		private bool ReadSecurityFiltering( int offset , byte[] readBuffer , ProjectParameter prjParameter )
		{
			// Decodes the filter settings starting at offset: user level, changeable items,
			// changeable item names, one store-preset count per preset (SYS_SPK_PRESET_NUM
			// entries), control filters and beam steering, all 2-byte values, 10 bytes plus 2 per
			// preset in all. offset is passed by value, so the caller keeps its own position and
			// steps by the fixed filter size afterwards.
			if((offset == 0) || (readBuffer.Length == 0) || (prjParameter == null))
			{
				return false;
			}

			try
			{
				int localOffset = offset;
				//------------------------------------------------------------------------------------
				//ユーザレベル設定
				//------------------------------------------------------------------------------------
				ushort userLevelSetting;
				int conversionResult = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned16Value(out userLevelSetting , readBuffer , localOffset);
				if(conversionResult == -1)
				{
					return false;
				}
				prjParameter.SecurityManager.SecurityConfigure._userlvlsetting = userLevelSetting;
				localOffset += 2;

				//------------------------------------------------------------------------------------
				//変更可能項目
				//------------------------------------------------------------------------------------
				ushort changeItems;
				conversionResult = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned16Value(out changeItems , readBuffer , localOffset);
				if(conversionResult == -1)
				{
					return false;
				}
				prjParameter.SecurityManager.SecurityConfigure._chgitems = changeItems;
				localOffset += 2;

				//------------------------------------------------------------------------------------
				//変更可能項目名
				//------------------------------------------------------------------------------------
				ushort changeItemName;
				conversionResult = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned16Value(out changeItemName , readBuffer , localOffset);
				if(conversionResult == -1)
				{
					return false;
				}
				prjParameter.SecurityManager.SecurityConfigure._chgitemname = changeItemName;
				localOffset += 2;

				//------------------------------------------------------------------------------------
				//プリセット保存可能数
				//------------------------------------------------------------------------------------
				ushort storePreset;
				// Fills _storepreset from index 0 upward in file order.
				for(int i = 0;i < Constant.SYS_SPK_PRESET_NUM;i++)
				{
					conversionResult = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned16Value(out storePreset , readBuffer , localOffset);
					if(conversionResult == -1)
					{
						return false;
					}
					prjParameter.SecurityManager.SecurityConfigure._storepreset[i] = storePreset;
					localOffset += 2;
				}

				//------------------------------------------------------------------------------------
				//制御フィルタ設定
				//------------------------------------------------------------------------------------
				ushort controlFilter;
				conversionResult = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned16Value(out controlFilter , readBuffer , localOffset);
				if(conversionResult == -1)
				{
					return false;
				}
				prjParameter.SecurityManager.SecurityConfigure._ctrlfilters = controlFilter;
				localOffset += 2;

				//------------------------------------------------------------------------------------
				//指向性制御設定
				//------------------------------------------------------------------------------------
				ushort beamSteering;
				conversionResult = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned16Value(out beamSteering , readBuffer , localOffset);
				if(conversionResult == -1)
				{
					return false;
				}
				prjParameter.SecurityManager.SecurityConfigure._beamsteering = beamSteering;
			}
			catch
			{
				return false;
			}

			return true;
		}

		//=================================================================================
		//セキュリティ情報の読み込み
		//=================================================================================
		private bool ReadSecurityPassword( int offset , byte[] readBuffer , ProjectParameter prjParameter )
		{
			// Reads the password string block at offset into SecurityAdminInformation.password.
			// Offset 0 is refused; ReadSecurity always passes 76.
			if((offset == 0) || (readBuffer.Length == 0) || (prjParameter == null))
			{
				return false;
			}

			try
			{
				int localOffset = offset;
				//------------------------------------------------------------------------------------
				//パスワード
				//------------------------------------------------------------------------------------
				string password;
				int conversionResult = ConvertControlFormatProcessor.ConvertStringFormat2Value(out password , readBuffer , localOffset);
				if(conversionResult == -1)
				{
					return false;
				}
				prjParameter.SecurityManager.SecurityAdminInformation.password = password;
			}
			catch
			{
				return false;
			}
			return true;
		}

		//=================================================================================
		//ログフィルタリング情報の読み込み
		//=================================================================================
		private bool ReadLogFilter( System.IO.BinaryReader rfile , ProjectParameter prjParameter )
		{
			// Reads the 14-byte log filtering block. The first two payload bytes and the last two
			// are reserved (WriteLogFilter writes zeros there) and are not stored; the ten bytes
			// in between are copied as-is into LogFilteringParameter in an order that must match
			// WriteLogFilter.
			if((rfile == null) || (prjParameter == null))
			{
				return false;
			}

			try
			{
				byte[] readBufferSize = new byte[ProjectParameterIOProcessor.PRJ_PARAMETER_BLOCK_ID_SIZE];

				//------------------------------------------------------------------------------------
				//読み込み
				//------------------------------------------------------------------------------------
				int readSize = rfile.Read(readBufferSize , 0 , ProjectParameterIOProcessor.PRJ_PARAMETER_BLOCK_ID_SIZE);
				if(readSize != ProjectParameterIOProcessor.PRJ_PARAMETER_BLOCK_ID_SIZE)
				{
					return false;
				}

				//------------------------------------------------------------------------------------
				//フォーマット変換：ブロックサイズ
				//------------------------------------------------------------------------------------
				uint blockSize;
				int result = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned32Value(out blockSize , readBufferSize , 0);
				if((result == -1) || (blockSize == 0))
				{
					return false;
				}

				// The length is checked before the payload is read, so a block of another size
				// returns false with the stream left at its payload.
				if(blockSize != PRJ_PARAMETER_LOG_FILTERING_SIZE)
				{
					return false;
				}

				byte[] readBufferLogFilt = new byte[blockSize];
				//------------------------------------------------------------------------------------
				//読み込み
				//------------------------------------------------------------------------------------
				readSize = rfile.Read(readBufferLogFilt , 0 , (int)blockSize);
				if(readSize != (int)blockSize)
				{
					return false;
				}

				// Starts at 2 to skip the two reserved leading bytes.
				int localOffset = 2;
				//------------------------------------------------------------------------------------
				//プリセット変更
				//------------------------------------------------------------------------------------
				prjParameter.LogFilteringParameter._changePreset = readBufferLogFilt[localOffset++];
				//------------------------------------------------------------------------------------
				//プリセット呼出し
				//------------------------------------------------------------------------------------
				prjParameter.LogFilteringParameter._loadPreset   = readBufferLogFilt[localOffset++];
				//------------------------------------------------------------------------------------
				//プリセット保存
				//------------------------------------------------------------------------------------
				prjParameter.LogFilteringParameter._storePreset  = readBufferLogFilt[localOffset++];
				//------------------------------------------------------------------------------------
				//プリセット同期
				//------------------------------------------------------------------------------------
				prjParameter.LogFilteringParameter._syncPreset   = readBufferLogFilt[localOffset++];
				//------------------------------------------------------------------------------------
				//スタック追加
				//------------------------------------------------------------------------------------
				prjParameter.LogFilteringParameter._addStack     = readBufferLogFilt[localOffset++];
				//------------------------------------------------------------------------------------
				//スタック削除
				//------------------------------------------------------------------------------------
				prjParameter.LogFilteringParameter._removeStack  = readBufferLogFilt[localOffset++];
				//------------------------------------------------------------------------------------
				//スタック設定変更
				//------------------------------------------------------------------------------------
				prjParameter.LogFilteringParameter._changeStack  = readBufferLogFilt[localOffset++];
				//------------------------------------------------------------------------------------
				//スタック接続変更
				//------------------------------------------------------------------------------------
				prjParameter.LogFilteringParameter._moveStack    = readBufferLogFilt[localOffset++];
				//------------------------------------------------------------------------------------
				//通信設定変更
				//------------------------------------------------------------------------------------
				prjParameter.LogFilteringParameter._operationComm= readBufferLogFilt[localOffset++];
				//------------------------------------------------------------------------------------
				//ファイル保存操作
				//------------------------------------------------------------------------------------
				prjParameter.LogFilteringParameter._operationProject	= readBufferLogFilt[localOffset++];

			}
			catch
			{
				return false;
			}
			return true;
		}

		//=================================================================================
		//インピーダンスフィルタリング
		//=================================================================================
		private bool ReadImpedimentFilter( System.IO.BinaryReader rfile , ProjectParameter prjParameter )
		{
			// Reads the 12-byte impediment filtering block: eight one-byte settings at payload
			// offsets 0 to 7, stored in the order WriteImpedimentFilter writes them; the four
			// reserved bytes at offsets 8 to 11 are read and dropped.
			if((rfile == null) || (prjParameter == null))
			{
				return false;
			}

			try
			{
				byte[] readBufferSize = new byte[ProjectParameterIOProcessor.PRJ_PARAMETER_BLOCK_ID_SIZE];

				//------------------------------------------------------------------------------------
				//読み込み
				//------------------------------------------------------------------------------------
				int readSize = rfile.Read(readBufferSize , 0 , ProjectParameterIOProcessor.PRJ_PARAMETER_BLOCK_ID_SIZE);
				if(readSize != ProjectParameterIOProcessor.PRJ_PARAMETER_BLOCK_ID_SIZE)
				{
					return false;
				}

				//------------------------------------------------------------------------------------
				//フォーマット変換：ブロックサイズ
				//------------------------------------------------------------------------------------
				uint blockSize;
				int result = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned32Value(out blockSize , readBufferSize , 0);
				if((result == -1) || (blockSize == 0))
				{
					return false;
				}
				// Checked before the payload is read, as in ReadLogFilter.
				if(blockSize != PRJ_PARAMETER_IMPEDIMENT_FILTERING_SIZE)
				{
					return false;
				}

				byte[] readBufferImpedFilt = new byte[blockSize];
				//------------------------------------------------------------------------------------
				//読み込み
				//------------------------------------------------------------------------------------
				readSize = rfile.Read(readBufferImpedFilt , 0 , (int)blockSize);
				if(readSize != (int)blockSize)
				{
					return false;
				}

				int localOffset = 0;
				// Payload offsets 0 to 7, one setting per byte.
				prjParameter.ImpedimentFilteringParameter._saveLog  	 = readBufferImpedFilt[localOffset++];
				prjParameter.ImpedimentFilteringParameter._temperature   = readBufferImpedFilt[localOffset++];
				prjParameter.ImpedimentFilteringParameter._overCurrent    = readBufferImpedFilt[localOffset++];
				prjParameter.ImpedimentFilteringParameter._vcc   		 = readBufferImpedFilt[localOffset++];
				prjParameter.ImpedimentFilteringParameter._cobranetDsp    = readBufferImpedFilt[localOffset++];
				prjParameter.ImpedimentFilteringParameter._controlDsp   	 = readBufferImpedFilt[localOffset++];
				prjParameter.ImpedimentFilteringParameter._faultIn   = readBufferImpedFilt[localOffset++];
				prjParameter.ImpedimentFilteringParameter._network    = readBufferImpedFilt[localOffset++];
			}
			catch
			{
				return false;
			}
			return true;
		}

		//=================================================================================
		//スピーカ情報の読み込み
		//=================================================================================
		private bool ReadSpeakerInfo( System.IO.BinaryReader rfile , ProjectParameter prjParameter )
		{
			// Reads the speaker block: a 4-byte field that is skipped (Export writes zero there),
			// SpkManager's ID counter, a speaker count, then that many speaker records, each
			// parsed by ReadSpeakerDetail and appended with ListAdd. Records are parsed back to
			// back, so the count must agree with the records present, and any bytes after the last
			// record are ignored.
			if((rfile == null) || (prjParameter == null))
			{
				return false;
			}

			try
			{
				byte[] readBufferSize = new byte[ProjectParameterIOProcessor.PRJ_PARAMETER_BLOCK_ID_SIZE];

				//------------------------------------------------------------------------------------
				//読み込み
				//------------------------------------------------------------------------------------
				int readSize = rfile.Read(readBufferSize , 0 , ProjectParameterIOProcessor.PRJ_PARAMETER_BLOCK_ID_SIZE);
				if(readSize != ProjectParameterIOProcessor.PRJ_PARAMETER_BLOCK_ID_SIZE)
				{
					return false;
				}

				//------------------------------------------------------------------------------------
				//フォーマット変換：ブロックサイズ
				//------------------------------------------------------------------------------------
				uint blockSize;
				int result = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned32Value(out blockSize , readBufferSize , 0);
				if((result == -1) || (blockSize == 0))
				{
					return false;
				}

				byte[] readBufferSpk = new byte[blockSize];
				//------------------------------------------------------------------------------------
				//読み込み
				//------------------------------------------------------------------------------------
				readSize = rfile.Read(readBufferSpk , 0 , (int)blockSize);
				if(readSize != (int)blockSize)
				{
					return false;
				}

				// The fixed header is 8 bytes: 4 skipped, 2 for the ID counter and 2 for the
				// count.
				if(blockSize < 8)
				{
					return false;
				}

				int localOffset = 0;
				//------------------------------------------------------------------------------------
				//管理情報
				//------------------------------------------------------------------------------------
				localOffset += 4;

				ushort idCounter;
				result = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned16Value(out idCounter , readBufferSpk , localOffset);
				if(result == -1)
				{
					return false;
				}
				// The ID counter is stored before any speaker is parsed, so it is set even if a
				// later record fails; Import then resets everything.
				prjParameter.SpkManager._idCounter = idCounter;
				localOffset += 2;

				ushort speakerCount;
				result = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned16Value(out speakerCount , readBufferSpk , localOffset);
				if(result == -1)
				{
					return false;
				}
				localOffset += 2;

				// The first record starts at payload offset 8; ReadSpeakerDetail moves localOffset
				// to the start of the next record only on success.
				for(int i = 0;i < speakerCount;i++)
				{
					// A new SpkInformation per record; its preset manager supplies the array sizes
					// the detail readers loop over.
					SpkInformation spkInfo = new SpkInformation();
					//------------------------------------------------------------------------------------
					//スピーカ情報
					//------------------------------------------------------------------------------------
					bool spkResult = ReadSpeakerDetail(ref localOffset , readBufferSpk , spkInfo);
					if(spkResult == false)
					{
						return false;
					}

					// A false result from ListAdd fails the block and so the import.
					bool listResult = prjParameter.SpkManager.ListAdd(spkInfo);
					if(listResult == false)
					{
						return false;
					}
				}
			}
			catch
			{
				return false;
			}
			return true;
		}

		//=================================================================================
		//スピーカ情報の読み込み（スピーカ詳細情報）
		//=================================================================================
		private bool ReadSpeakerDetail( ref int offset , byte[] readBuffer , SpkInformation localSpkInfo )
		{
			// Parses one speaker record at offset into localSpkInfo. Layout: 4-byte length, then
			// ID, stack, group and current preset (2 bytes each), the 98-byte name block, the
			// 16-byte link section, per-preset timestamps, the static list, the dynamic lists,
			// grouping words and security levels. offset is updated only when every part succeeds.
			if((offset == 0) || (readBuffer.Length == 0) || (localSpkInfo == null))
			{
				return false;
			}

			int localOffset = offset;
			//------------------------------------------------------------------------------------
			//ブロック長
			//------------------------------------------------------------------------------------
			uint blockSize = 0;
			// The record's own length is only compared with the 378-byte minimum; the parse below
			// steps field by field instead of by this length.
			int result = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned32Value(out blockSize , readBuffer , localOffset);
			if(result == -1)
			{
				return false;
			}

			//------------------------------------------------------------------------------------
			//スピーカ詳細情報チェック
			//------------------------------------------------------------------------------------
			if(blockSize < ProjectParameterIOProcessor.PRJ_PARAMETER_SPEAKER_DETAILS_SIZE)
			{
				return false;
			}
			// Steps over the length field.
			localOffset += ProjectParameterIOProcessor.PRJ_PARAMETER_BLOCK_SIZE;

			//------------------------------------------------------------------------------------
			//スピーカ情報
			//------------------------------------------------------------------------------------
			ushort id;
			result = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned16Value(out id , readBuffer , localOffset);
			if(result == -1)
			{
				return false;
			}
			// _idx receives the speaker ID stored in the record.
			localSpkInfo._idx = id;
			localOffset += 2;

			//------------------------------------------------------------------------------------
			//ソース
			//------------------------------------------------------------------------------------
			ushort stack;
			result = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned16Value(out stack , readBuffer , localOffset);
			if(result == -1)
			{
				return false;
			}
			localSpkInfo._stack = stack;
			localOffset += 2;

			//------------------------------------------------------------------------------------
			//グループ
			//------------------------------------------------------------------------------------
			ushort circle;
			result = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned16Value(out circle , readBuffer , localOffset);
			if(result == -1)
			{
				return false;
			}
			localSpkInfo._circle = circle;
			localOffset += 2;

			//------------------------------------------------------------------------------------
			//現在プリセット番号
			//------------------------------------------------------------------------------------
			ushort currentPresetNo;
			result = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned16Value(out currentPresetNo , readBuffer , localOffset);
			if(result == -1)
			{
				return false;
			}
			localSpkInfo._currentPresetNo = currentPresetNo;
			localOffset += 2;

			//------------------------------------------------------------------------------------
			//スピーカ名称
			//------------------------------------------------------------------------------------
			string name;
			result = ConvertControlFormatProcessor.ConvertStringFormat2Value(out name , readBuffer , localOffset);
			if(result == -1)
			{
				return false;
			}
			localSpkInfo._name = name;
			// The name always occupies the fixed 98-byte block, whatever its length.
			localOffset += ProjectParameterIOProcessor.PRJ_PARAMETER_SPEAKER_NAME_MAX + 2;


			// The sub-readers take localOffset by ref and advance it past what they consumed, so
			// their call order must equal the write order in WriteSpeakerDetail.
			bool linkResult = ReadLinkSpkInfo(ref localOffset , readBuffer , localSpkInfo);
			if(linkResult == false)
			{
				return false;
			}

			linkResult = ReadPresetTimeStamp(ref localOffset , readBuffer , localSpkInfo);
			if(linkResult == false)
			{
				return false;
			}

			//------------------------------------------------------------------------------------
			//スピーカプリセット情報（スタティック）
			//------------------------------------------------------------------------------------
			bool presetStaticResult = ReadPresetStaticParam(ref localOffset , readBuffer , localSpkInfo);
			if(presetStaticResult == false)
			{
				return false;
			}

			//------------------------------------------------------------------------------------
			//スピーカプリセット情報（ダイナミック）
			//------------------------------------------------------------------------------------
			bool presetDynamicResult = ReadPresetDynamicParam(ref localOffset , readBuffer , localSpkInfo);
			if(presetDynamicResult == false)
			{
				return false;
			}

			//------------------------------------------------------------------------------------
			//スピーカプリセット情報（グループ連動）
			//------------------------------------------------------------------------------------
			bool presetGroupingResult = ReadPresetGrouping(ref localOffset , readBuffer , localSpkInfo);
			if(presetGroupingResult == false)
			{
				return false;
			}

			//------------------------------------------------------------------------------------
			//スピーカプリセット情報（セキュリティ）
			//------------------------------------------------------------------------------------
			bool presetSecurityResult = ReadPresetSecurity(ref localOffset , readBuffer , localSpkInfo);
			if(presetSecurityResult == false)
			{
				return false;
			}

			// Hands the position just after this record back to ReadSpeakerInfo.
			offset = localOffset;
			return true;
		}

		//=================================================================================
		//スピーカ情報の読み込み（リンクスピーカ情報）
		//=================================================================================
		private bool ReadLinkSpkInfo( ref int offset , byte[] readBuffer , SpkInformation localSpkInfo )
		{
			// Reads the 16-byte link section: flag byte, reserved byte, link speaker ID (2), MAC
			// address (8) and IP address (4), into localSpkInfo and its LinkSpkInformation.
			if((offset == 0) || (readBuffer.Length == 0) || (localSpkInfo == null))
			{
				return false;
			}

			int localOffset = offset;

			//------------------------------------------------------------------------------------
			//リンク可不可可能区分
			//------------------------------------------------------------------------------------
			int result;
			bool islinked = true;
			// Only DISABLE (0x00) means unlinked; a stored 0x02, for example, reads as linked.
			if(readBuffer[localOffset] == PRJ_PARAMETER_SPEAKER_LINK_DISABLE)
			{
				islinked = false;
			}
			localSpkInfo._isLinked = islinked;
			// Steps over both the flag byte and the reserved byte after it.
			localOffset += 2;

			//------------------------------------------------------------------------------------
			//リンクスピーカ　ＩＤ
			//------------------------------------------------------------------------------------
			ushort linkId;
			result = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned16Value(out linkId , readBuffer , localOffset);
			if(result == -1)
			{
				return false;
			}
			localSpkInfo.LinkSpkInformation._spkID = linkId;
			localOffset += 2;

			//------------------------------------------------------------------------------------
			//リンクスピーカ　ＭＡＣアドレス
			//------------------------------------------------------------------------------------
			ulong linkMacAddress;
			result = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned64Value(out linkMacAddress , readBuffer , localOffset);
			if(result == -1)
			{
				return false;
			}
			localSpkInfo.LinkSpkInformation._spkMacAddress = linkMacAddress;
			localOffset += 8;

			//------------------------------------------------------------------------------------
			//リンクスピーカ　ＩＰアドレス
			//------------------------------------------------------------------------------------
			uint linkIpAddress;
			result = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned32Value(out linkIpAddress , readBuffer , localOffset);
			if(result == -1)
			{
				return false;
			}
			localSpkInfo.LinkSpkInformation._spkAddress = linkIpAddress;
			localOffset += 4;

			offset = localOffset;
			return true;
		}

		//=================================================================================
		//スピーカ情報の読み込み（Timestamp情報）
		//=================================================================================
		private bool ReadPresetTimeStamp( ref int offset , byte[] readBuffer , SpkInformation localSpkInfo )
		{
			// Reads one 8-byte timestamp per preset, SYS_SPK_PRESET_NUM in all, into
			// PresetManager._spkTimeStamp in index order.
			if((offset == 0) || (readBuffer.Length == 0) || (localSpkInfo == null))
			{
				return false;
			}

			int localOffset = offset;
			int result;
			for(int i = 0;i < Constant.SYS_SPK_PRESET_NUM;i++)
			{
				//------------------------------------------------------------------------------------
				//タイムスタンプ情報
				//------------------------------------------------------------------------------------
				ulong timestamp;
				result = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned64Value(out timestamp , readBuffer , localOffset);
				if(result == -1)
				{
					return false;
				}
				localSpkInfo.PresetManager._spkTimeStamp[i] = timestamp;
				localOffset += 8;
			}
			offset = localOffset;
			return true;
		}

		//=================================================================================
		//スピーカ情報の読み込み（スタティックパラメータ情報）
		//=================================================================================
		private bool ReadPresetStaticParam( ref int offset , byte[] readBuffer , SpkInformation localSpkInfo )
		{
			// Reads the speaker's static parameter list: a 2-byte item count, then for each item a
			// header decoded by ControlParameterFormatHeader2Value, which also advances
			// localOffset. Only POM_VOLUME items are accepted, and their 3 value bytes are skipped
			// without being stored; any other ID fails the record. WritePresetStaticParam writes a
			// count of 0, so files from Export carry no items here.
			if((offset == 0) || (readBuffer.Length == 0) || (localSpkInfo == null))
			{
				return false;
			}

			int localOffset = offset;
			int result;

			//------------------------------------------------------------------------------------
			//パラメータ項目数
			//------------------------------------------------------------------------------------
			ushort presetCount;
			result = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned16Value(out presetCount , readBuffer , localOffset);
			if(result == -1)
			{
				return false;
			}
			localOffset += 2;

			for(int i = 0;i < presetCount;i++)
			{
				//------------------------------------------------------------------------------------
				//基本ヘッダ部
				//------------------------------------------------------------------------------------
				ushort id = ControlParameterFormatProcessor.ControlParameterFormatHeader2Value(readBuffer , ref localOffset , readBuffer.Length);
				// The header helper returns the item ID and moves localOffset past the header;
				// EnumParaGeterID.ERROR marks a header that could not be decoded.
				if(id == (ushort)EnumParaGeterID.ERROR)
				{
					return false;
				}

				switch(id)
				{
				    //------------------------------------------------------------------------------------
				    //電源オフ音量
				    //------------------------------------------------------------------------------------
					case (ushort)EnumParaGeterID.POM_VOLUME:
					{
						// The value bytes are skipped and not kept anywhere.
						localOffset += 3;
						break;
				    }
					default:
						return false;
				}
			}
			offset = localOffset;
			return true;
		}
	
		//=================================================================================
		//スピーカ情報の読み込み（ダイナミックパラメータ情報）
		//=================================================================================
		private bool ReadPresetDynamicParam( ref int offset , byte[] readBuffer , SpkInformation localSpkInfo )
		{
			// Reads one dynamic parameter list per preset configuration in
			// PresetManager.SpkConfig, in array order. Each list is a 2-byte item count followed
			// by items; each item's header ID picks a decoder from ControlParameterFormatProcessor
			// that reads the item body and advances localOffset by ref, and the decoded values are
			// copied into that preset's configuration. An unknown ID, a failed decode or an
			// out-of-range number fails the whole speaker.
			if((offset == 0) || (readBuffer.Length == 0) || (localSpkInfo == null))
			{
				return false;
			}

			int localOffset = offset;
			int result;

			// The file holds one list per configuration, written by a loop over the same array in
			// WritePresetDynamicParam, so the array length must match on both sides.
			foreach(SpkConfigure spkConfig in localSpkInfo.PresetManager.SpkConfig)
			{
				//------------------------------------------------------------------------------------
				//パラメータ項目数
				//------------------------------------------------------------------------------------
				ushort parameterCount;
				// The count covers this preset's items only; WritePresetDynamicParam fills it in
				// after writing them.
				result = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned16Value(out parameterCount , readBuffer , localOffset);
				if(result == -1)
				{
					return false;
				}
				localOffset += 2;

				for(int i = 0;i < parameterCount;i++)
				{
					//------------------------------------------------------------------------------------
					//基本ヘッダ部
					//------------------------------------------------------------------------------------
					ushort parameterHeader = ControlParameterFormatProcessor.ControlParameterFormatHeader2Value(readBuffer , ref localOffset , readBuffer.Length);
					if(parameterHeader == (ushort)EnumParaGeterID.ERROR)
					{
						return false;
					}

					switch(parameterHeader)
					{
					    //------------------------------------------------------------------------------------
					    //スピーカミュート情報
					    //------------------------------------------------------------------------------------
						case (ushort)EnumParaGeterID.SPK_MUTE:
						{
							SpkMuteCfgTAG localMute = new SpkMuteCfgTAG();
							result = ControlParameterFormatProcessor.ControlParameterFormatMute2Value(
							                                                                           ref localMute , readBuffer , 
							                                                                           ref localOffset , readBuffer.Length);
							if(result == -1)
							{
								return false;
							}
							//------------------------------------------------------------------------------------
							//スピーカミュート
							//------------------------------------------------------------------------------------
							spkConfig.SpkMuteConfigure.Mute = localMute._mute;
							break;
					    }

					    //------------------------------------------------------------------------------------
					    //スピーカゲイン極性情報
					    //------------------------------------------------------------------------------------
						case (ushort)EnumParaGeterID.SPK_GAIN:
						{
							SpkGainCfgTAG localGain = new SpkGainCfgTAG();
							result = ControlParameterFormatProcessor.ControlParameterFormatGain2Value(
							                                                                           ref localGain , readBuffer , 
							                                                                           ref localOffset , readBuffer.Length);
							if(result == -1)
							{
								return false;
							}
							//------------------------------------------------------------------------------------
							//ゲイン
							//------------------------------------------------------------------------------------
							spkConfig.SpkGainConfigure.Gain     = localGain._gain;
							//------------------------------------------------------------------------------------
							//極性
							//------------------------------------------------------------------------------------
							spkConfig.SpkGainConfigure.Polarity = localGain._polarity;
							break;
					    }
					    //------------------------------------------------------------------------------------
					    //スピーカフィルタ情報
					    //------------------------------------------------------------------------------------
						case (ushort)EnumParaGeterID.SPK_FILTER1:
						{
							SpkFilterCfgTAG localFilter = new SpkFilterCfgTAG();
							byte localFilterNo = 0;
							result = ControlParameterFormatProcessor.ControlParameterFormatPf2Value(
							                                                                         ref localFilterNo , ref localFilter , 
							                                                                         readBuffer , ref localOffset , readBuffer.Length);
							if(result == -1)
							{
								return false;
							}
							// The filter number from the file is mapped to an array index by
							// GetIndex; -1 means no such filter and rejects the record.
							int filterIdx = spkConfig.SpkFilterConfigure.GetIndex(localFilterNo);
							if(filterIdx == -1)
							{
								return false;
							}
							//------------------------------------------------------------------------------------
							//スピーカフィルタ情報
							//------------------------------------------------------------------------------------
							spkConfig.SpkFilterConfigure.Param[filterIdx]._type    = localFilter._type;
							spkConfig.SpkFilterConfigure.Param[filterIdx]._freq    = localFilter._freq;
							spkConfig.SpkFilterConfigure.Param[filterIdx]._qindex1 = localFilter._qindex1;
							spkConfig.SpkFilterConfigure.Param[filterIdx]._qindex2 = localFilter._qindex2;
							spkConfig.SpkFilterConfigure.Param[filterIdx]._use     = localFilter._use;
							break;
					    }
					    //------------------------------------------------------------------------------------
					    //スピーカイコライザ情報
					    //------------------------------------------------------------------------------------
						case (ushort)EnumParaGeterID.SPK_EQ:
						{
							SpkEqCfgTAG localEq = new SpkEqCfgTAG();
							byte localEqNo = 0;
							result = ControlParameterFormatProcessor.ControlParameterFormatEQ2Value(
							                                                                         ref localEqNo , ref localEq , 
							                                                                         readBuffer , ref localOffset , readBuffer.Length);
							if(result == -1)
							{
								return false;
							}

							// EQ numbers are used directly as array indexes, so they are
							// range-checked against FLAT (inclusive) and EQ_FILTER_MAX (exclusive)
							// instead of being looked up.
							if((localEqNo < (byte)EnumEqFilterNo.FLAT) || (localEqNo >= (byte)EnumEqFilterNo.EQ_FILTER_MAX))
							{
								return false;
							}
							//------------------------------------------------------------------------------------
							//スピーカイコライザ情報
							//------------------------------------------------------------------------------------
							spkConfig.SpkEqConfigure.Param[localEqNo]._type    = localEq._type;
							spkConfig.SpkEqConfigure.Param[localEqNo]._freq    = localEq._freq;
							spkConfig.SpkEqConfigure.Param[localEqNo]._gain    = localEq._gain;
							spkConfig.SpkEqConfigure.Param[localEqNo]._qindex  = localEq._qindex;
							spkConfig.SpkEqConfigure.Param[localEqNo]._use     = localEq._use;
							break;
					    }
					    //------------------------------------------------------------------------------------
					    //スピーカコンプ情報
					    //------------------------------------------------------------------------------------
						case (ushort)EnumParaGeterID.SPK_COMP:
						{
							SpkCompCfgTAG localComp = new SpkCompCfgTAG();
							result = ControlParameterFormatProcessor.ControlParameterFormatComp2Value(
							                                                                          ref localComp , readBuffer , 
							                                                                          ref localOffset , readBuffer.Length);
							if(result == -1)
							{
								return false;
							}
							//------------------------------------------------------------------------------------
							//スピーカコンプ情報
							//------------------------------------------------------------------------------------
							spkConfig.SpkCompConfigure.Type     = localComp._type;
							spkConfig.SpkCompConfigure.Thresh   = localComp._thresh;
							spkConfig.SpkCompConfigure.Ratio    = localComp._ratio;
							spkConfig.SpkCompConfigure.Kneetype = localComp._kneetype;
							spkConfig.SpkCompConfigure.Attack   = localComp._attack;
							spkConfig.SpkCompConfigure.Release  = localComp._release;
							spkConfig.SpkCompConfigure.Gain     = localComp._gain;
							spkConfig.SpkCompConfigure.Use      = localComp._use;
							break;
					    }
					    //------------------------------------------------------------------------------------
					    //スピーカバンドコンプ情報
					    //------------------------------------------------------------------------------------
						case (ushort)EnumParaGeterID.SPK_BCOMP1:
						{
							SpkBandCompCfgTAG localBCmp = new SpkBandCompCfgTAG();
							byte localBCompNo = 0;
							result = ControlParameterFormatProcessor.ControlParameterFormatBandComp2Value(
							                                                                               ref localBCompNo , ref localBCmp , 
							                                                                               readBuffer , ref localOffset , readBuffer.Length);
							if(result == -1)
							{
								return false;
							}
							// Band compressor numbers map to an index the same way as filter
							// numbers, with -1 rejecting the record.
							int bCompIdx = spkConfig.SpkBandCompConfigure.GetIndex(localBCompNo);
							if(bCompIdx == -1)
							{
								return false;
							}
							//------------------------------------------------------------------------------------
							//バンドコンプ情報
							//------------------------------------------------------------------------------------
							spkConfig.SpkBandCompConfigure.Param[bCompIdx]._freq     = localBCmp._freq;
							spkConfig.SpkBandCompConfigure.Param[bCompIdx]._type     = localBCmp._type;
							spkConfig.SpkBandCompConfigure.Param[bCompIdx]._thresh   = localBCmp._thresh;
							spkConfig.SpkBandCompConfigure.Param[bCompIdx]._ratio    = localBCmp._ratio;
							spkConfig.SpkBandCompConfigure.Param[bCompIdx]._kneetype = localBCmp._kneetype;
							spkConfig.SpkBandCompConfigure.Param[bCompIdx]._attack   = localBCmp._attack;
							spkConfig.SpkBandCompConfigure.Param[bCompIdx]._release  = localBCmp._release;
							spkConfig.SpkBandCompConfigure.Param[bCompIdx]._gain     = localBCmp._gain;
							spkConfig.SpkBandCompConfigure.Param[bCompIdx]._use      = localBCmp._use;
							break;
					    }
					    //------------------------------------------------------------------------------------
					    //スピーカディレイ情報
					    //------------------------------------------------------------------------------------
						case (ushort)EnumParaGeterID.SPK_DELAY:
						{
							SpkDelayCfgTAG localSpkDelay = new SpkDelayCfgTAG();
							result = ControlParameterFormatProcessor.ControlParameterFormatDelay2Value(
							                                                                            ref localSpkDelay , readBuffer , 
							                                                                            ref localOffset , readBuffer.Length);
							if(result == -1)
							{
								return false;
							}
							//------------------------------------------------------------------------------------
							//スピーカディレイ情報
							//------------------------------------------------------------------------------------
							spkConfig.SpkDelayConfigure.Delay = localSpkDelay._delay;
							spkConfig.SpkDelayConfigure.Use   = localSpkDelay._use;
							break;
						}
					    //------------------------------------------------------------------------------------
					    //スピーカミキサー情報
					    //------------------------------------------------------------------------------------
						case (ushort)EnumParaGeterID.SPK_MIXER:
						{
							// Mixer items are accepted but their 3 value bytes are skipped;
							// WritePresetDynamicParam does not write this ID.
							localOffset += 3;
							break;
						}
					    //------------------------------------------------------------------------------------
					    //Steering情報（Gain）
					    //------------------------------------------------------------------------------------
						case (ushort)EnumParaGeterID.SPEAKER_STEERING_GAIN:
						{
							SpkSteeringGainCfgTAG localSteeringGain = new SpkSteeringGainCfgTAG();
							result = ControlParameterFormatProcessor.ControlParameterFormatSteeringGain2Value(
							                                                                                  ref localSteeringGain , readBuffer , 
							                                                                                  ref localOffset , readBuffer.Length);
							if(result == -1)
							{
								return false;
							}
							//------------------------------------------------------------------------------------
							//Steering情報（Gain）
							//------------------------------------------------------------------------------------
							spkConfig.SpkSteeringConfigure.SpkSteeringGainConfigure.Gain = localSteeringGain._gain;
							break;
					    }
					    //------------------------------------------------------------------------------------
					    //Steering情報（EQ）
					    //------------------------------------------------------------------------------------
						case (ushort)EnumParaGeterID.SPEAKER_STEERING_EQ:
						{
							SpkSteeringEqCfgTAG localSteeringEq = new SpkSteeringEqCfgTAG();
							byte localSteeringEqNo = 0;
							result = ControlParameterFormatProcessor.ControlParameterFormatSteeringEQ2Value(
							                                                                                 ref localSteeringEqNo , ref localSteeringEq ,
							                                                                                 readBuffer , ref localOffset , readBuffer.Length);
							if(result == -1)
							{
								return false;
							}

							// The same direct-index range check as the EQ case, with the steering
							// EQ bounds.
							if((localSteeringEqNo < (byte)EnumSteeringEqFilterNo.FLAT) || (localSteeringEqNo >= (byte)EnumSteeringEqFilterNo.EQ_FILTER_MAX))
							{
								return false;
							}
							//------------------------------------------------------------------------------------
							//Steering情報（EQ）
							//------------------------------------------------------------------------------------
							spkConfig.SpkSteeringConfigure.SpkSteeringEqConfigure.Param[localSteeringEqNo]._type   = localSteeringEq._type;
							spkConfig.SpkSteeringConfigure.SpkSteeringEqConfigure.Param[localSteeringEqNo]._freq   = localSteeringEq._freq;
							spkConfig.SpkSteeringConfigure.SpkSteeringEqConfigure.Param[localSteeringEqNo]._gain   = localSteeringEq._gain;
							spkConfig.SpkSteeringConfigure.SpkSteeringEqConfigure.Param[localSteeringEqNo]._qindex = localSteeringEq._qindex;
							spkConfig.SpkSteeringConfigure.SpkSteeringEqConfigure.Param[localSteeringEqNo]._use    = localSteeringEq._use;

							break;
					    }
					    //------------------------------------------------------------------------------------
					    //Steering情報（Delay）
					    //------------------------------------------------------------------------------------
						case (ushort)EnumParaGeterID.SPEAKER_STEERING_DELAY:
						{
							SpkSteeringDelayCfgTAG localSteeringDelay = new SpkSteeringDelayCfgTAG();
							byte localSteeringDelayChannel = 0;
							result = ControlParameterFormatProcessor.ControlParameterFormatSteeringDelay2Value(
							                                                                                    ref localSteeringDelayChannel , ref localSteeringDelay ,
							                                                                                    readBuffer , ref localOffset , readBuffer.Length);
							if(result == -1)
							{
								return false;
							}

							// The steering channel number maps to an index through GetChIndex; the
							// delay, compressor and FIR cases all use this lookup, and -1 rejects
							// the record.
							int steerDelayIdx = spkConfig.SpkSteeringConfigure.GetChIndex(localSteeringDelayChannel);
							if(steerDelayIdx == -1)
							{
								return false;
							}
							//------------------------------------------------------------------------------------
							//Steering情報（Delay）
							//------------------------------------------------------------------------------------
							spkConfig.SpkSteeringConfigure.SpkSteeringDelayConfigure.Param[steerDelayIdx]._delay = localSteeringDelay._delay;
							break;
					    }
					    //------------------------------------------------------------------------------------
					    //Steering情報（Comp）
					    //------------------------------------------------------------------------------------
						case (ushort)EnumParaGeterID.SPEAKER_STEERING_COMP:
						{
							SpkSteeringCompCfgTAG localSteeringComp = new SpkSteeringCompCfgTAG();
							byte localSteeringCompChannel = 0;
							result = ControlParameterFormatProcessor.ControlParameterFormatSteeringComp2Value(
							                                                                                   ref localSteeringCompChannel , ref localSteeringComp ,
							                                                                                   readBuffer , ref localOffset , readBuffer.Length);
							if(result == -1)
							{
								return false;
							}

							int spkCompIdx = spkConfig.SpkSteeringConfigure.GetChIndex(localSteeringCompChannel);
							if(spkCompIdx == -1)
							{
								return false;
							}
							//------------------------------------------------------------------------------------
							//Steering情報（Comp）
							//------------------------------------------------------------------------------------
							spkConfig.SpkSteeringConfigure.SpkSteeringCompConfigure.Param[spkCompIdx]._thresh   = localSteeringComp._thresh;
							spkConfig.SpkSteeringConfigure.SpkSteeringCompConfigure.Param[spkCompIdx]._ratio    = localSteeringComp._ratio;
							spkConfig.SpkSteeringConfigure.SpkSteeringCompConfigure.Param[spkCompIdx]._kneetype = localSteeringComp._kneetype;
							spkConfig.SpkSteeringConfigure.SpkSteeringCompConfigure.Param[spkCompIdx]._attack   = localSteeringComp._attack;
							spkConfig.SpkSteeringConfigure.SpkSteeringCompConfigure.Param[spkCompIdx]._release  = localSteeringComp._release;
							spkConfig.SpkSteeringConfigure.SpkSteeringCompConfigure.Param[spkCompIdx]._gain     = localSteeringComp._gain;
							spkConfig.SpkSteeringConfigure.SpkSteeringCompConfigure.Param[spkCompIdx]._use      = localSteeringComp._use;
							break;
					    }
					    //------------------------------------------------------------------------------------
					    //スピーカステアリング情報（FIR）
					    //------------------------------------------------------------------------------------
						case (ushort)EnumParaGeterID.SPEAKER_STEERING_FIR:
						{
							SpkSteeringFilterCfgTAG localSteeringFilter = new SpkSteeringFilterCfgTAG();
							// The coefficient array is allocated before decoding so the decoder
							// has a 120-element destination; that array is then stored in the
							// channel's parameter, so each FIR item gets its own array.
							localSteeringFilter._fircoeff = new float[120];
							byte localSteeringFilterChannel = 0;
							result= ControlParameterFormatProcessor.ControlParameterFormatSteeringFilter2Value(
							                                                                                 ref localSteeringFilterChannel , ref localSteeringFilter ,
							                                                                                 readBuffer , ref localOffset , readBuffer.Length);
							if(result == -1)
							{
								return false;
							}

							int filterIdx = spkConfig.SpkSteeringConfigure.GetChIndex(localSteeringFilterChannel);
							if(filterIdx == -1)
							{
								return false;
							}
							//------------------------------------------------------------------------------------
							//Steering情報（FIR）
							//------------------------------------------------------------------------------------
							spkConfig.SpkSteeringConfigure.SpkSteeringFilterConfigure.Param[filterIdx]._fircoeff = localSteeringFilter._fircoeff;
						    break;
					    }
						// Any ID outside the cases above stops parsing, since the body length of
						// an unknown item cannot be known.
						default:
							return false;
					}
				}
			}
			offset = localOffset;
			return true;
		}

		//=================================================================================
		//スピーカ情報の読み込み（グループ連動情報）
		//=================================================================================
		private bool ReadPresetGrouping( ref int offset , byte[] readBuffer , SpkInformation localSpkInfo )
		{
			// Reads one 8-byte word per preset and unpacks its low 7 bytes into
			// SpkGroupSyncConfigure._sync: the lowest byte goes to _sync[6] and the seventh to
			// _sync[0], and the top byte is ignored. Example: 0x0001000000000002 gives _sync[0] =
			// 1, _sync[6] = 2 and zeros between, the inverse of WritePresetGrouping.
			if((offset == 0) || (readBuffer.Length == 0) || (localSpkInfo == null))
			{
				return false;
			}

			int localOffset = offset;
			int result;

			for(int i = 0;i < Constant.SYS_SPK_PRESET_NUM;i++)
			{
				//------------------------------------------------------------------------------------
				//同期部
				//------------------------------------------------------------------------------------
				ulong syncGroup;
				result = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned64Value(out syncGroup , readBuffer , localOffset);
				if(result == -1)
				{
					return false;
				}

				// j runs from 1 to 7 so that 7 − j indexes _sync from 6 down to 0.
				for(int j = 1;j < 8;j++)
				{
					byte sync = (byte)(syncGroup & BYTE_MASK);
					localSpkInfo.PresetManager.SpkConfig[i].SpkGroupSyncConfigure._sync[7 - j] = sync;
					syncGroup = syncGroup >> 8;
				}
				localOffset += 8;
			}
			offset = localOffset;
			return true;
		}

		//=================================================================================
		//スピーカ情報の読み込み（セキュリティ情報）
		//=================================================================================
		private bool ReadPresetSecurity( ref int offset , byte[] readBuffer , SpkInformation localSpkInfo )
		{
			// Reads a 2-byte security level for each preset configuration and each level slot. The
			// slot count comes from the speaker's own
			// SpkConfigure.SpkSecurityConfigure.SecurityLevel length, the same bound
			// WritePresetSecurity uses, so both sides loop over identical ranges.
			if((offset == 0) || (readBuffer.Length == 0) || (localSpkInfo == null))
			{
				return false;
			}

			int localOffset = offset;
			int result;
			for(int i = 0;i < localSpkInfo.PresetManager.SpkConfig.Length;i++)
			{
				for(int j = 0;j < localSpkInfo.SpkConfigure.SpkSecurityConfigure.SecurityLevel.Length;j++)
				{
					//------------------------------------------------------------------------------------
					//セキュリティレベル
					//------------------------------------------------------------------------------------
					ushort securityLevel;
					result = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned16Value(out securityLevel , readBuffer , localOffset);
					if(result == -1)
					{
						return false;
					}
					localOffset += 2;
					localSpkInfo.PresetManager.SpkConfig[i].SpkSecurityConfigure.SecurityLevel[j] = securityLevel;
				}
			}
			offset = localOffset;
			return true;
		}

		//=================================================================================
		//スタック情報の読み込み
		//=================================================================================
		private bool ReadStackInfo( System.IO.BinaryReader rfile , ProjectParameter prjParameter )
		{
			// Reads the stack block: StackManager's ID counter, a stack count, then that many
			// stack records parsed by ReadStackDetail and appended with ListAdd. Records are
			// parsed one after another from payload offset 4, and bytes after the last record are
			// ignored.
			if((rfile == null) || (prjParameter == null))
			{
				return false;
			}

			try
			{
				byte[] readBufferSize = new byte[ProjectParameterIOProcessor.PRJ_PARAMETER_BLOCK_ID_SIZE];

				//------------------------------------------------------------------------------------
				//読み込み
				//------------------------------------------------------------------------------------
				int readSize = rfile.Read(readBufferSize , 0 , ProjectParameterIOProcessor.PRJ_PARAMETER_BLOCK_ID_SIZE);
				if(readSize != ProjectParameterIOProcessor.PRJ_PARAMETER_BLOCK_ID_SIZE)
				{
					return false;
				}

				//------------------------------------------------------------------------------------
				//フォーマット変換：ブロックサイズ
				//------------------------------------------------------------------------------------
				uint blockSize;
				int result = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned32Value(out blockSize , readBufferSize , 0);
				if((result == -1) || (blockSize == 0))
				{
					return false;
				}

				byte[] readBufferStack = new byte[blockSize];
				//------------------------------------------------------------------------------------
				//読み込み
				//------------------------------------------------------------------------------------
				readSize = rfile.Read(readBufferStack , 0 , (int)blockSize);
				if(readSize != (int)blockSize)
				{
					return false;
				}

				// The fixed header is 4 bytes: the ID counter and the count.
				if(blockSize < 4)
				{
					return false;
				}

				int localOffset = 0;
				//------------------------------------------------------------------------------------
				//管理情報
				//------------------------------------------------------------------------------------
				ushort idCounter;
				result = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned16Value(out idCounter , readBufferStack , localOffset);
				if(result == -1)
				{
					return false;
				}
				prjParameter.StackManager._idCounter = idCounter;
				localOffset += 2;

				ushort stackCount;
				result = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned16Value(out stackCount , readBufferStack , localOffset);
				if(result == -1)
				{
					return false;
				}
				localOffset += 2;

				// ReadStackDetail advances localOffset to the next record on success.
				for(int i = 0;i < stackCount;i++)
				{
					// A new StackInformation per record supplies the array sizes that the routing
					// and steering readers loop over.
					StackInformation stackInfo = new StackInformation();
					//------------------------------------------------------------------------------------
					//スタック情報
					//------------------------------------------------------------------------------------
					bool stackResult = ReadStackDetail(ref localOffset , readBufferStack , stackInfo);
					if(stackResult == false)
					{
						return false;
					}
				
					// A false result from ListAdd fails the block.
					bool listResult = prjParameter.StackManager.ListAdd(stackInfo);
					if(listResult == false)
					{
						return false;
					}
				}
			}
			catch
			{
				return false;
			}
			return true;
		}

		//=================================================================================
		//スタック情報の読み込み（スタック詳細情報）
		//=================================================================================
		private bool ReadStackDetail( ref int offset , byte[] readBuffer , StackInformation localStackInfo )
		{
			// Parses one stack record at offset: a 4-byte length that is read but not used, base
			// information, 100 system preset entries, the sync word, static routing parameters,
			// one dynamic routing section per routing configuration, and steering environment
			// data. Each part advances localOffset by ref in the order WriteStackDetail wrote
			// them, and offset is updated only on full success.
			if((offset == 0) || (readBuffer.Length == 0) || (localStackInfo == null))
			{
				return false;
			}

			int localOffset = offset;

			//------------------------------------------------------------------------------------
			//ブロック長
			//------------------------------------------------------------------------------------
			uint blockSize = 0;
			int result = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned32Value(out blockSize , readBuffer , localOffset);
			if(result == -1)
			{
				return false;
			}
			// Skips the length field; the constant used has the same 4-byte width as
			// PRJ_PARAMETER_BLOCK_SIZE.
			localOffset += ProjectParameterIOProcessor.PRJ_PARAMETER_BLOCK_ID_SIZE;

			bool baseInfoResult = ReadStackBaseInfo(ref localOffset , readBuffer , localStackInfo);
			if(baseInfoResult == false)
			{
				return false;
			}

			baseInfoResult = ReadStackSystemPresetInfo(ref localOffset , readBuffer , localStackInfo);
			if(baseInfoResult == false)
			{
				return false;
			}

			baseInfoResult = ReadStackSyncInfo(ref localOffset , readBuffer , localStackInfo);
			if(baseInfoResult == false)
			{
				return false;
			}

			//------------------------------------------------------------------------------------
			//プリセット情報（スタティック）
			//------------------------------------------------------------------------------------
			bool staticResult = ReadStackPresetStaticParam(ref localOffset , readBuffer , localStackInfo);
			if(staticResult == false)
			{
				return false;
			}

			//------------------------------------------------------------------------------------
			//プリセット情報（ダイナミック）
			//------------------------------------------------------------------------------------
			bool dynamicResult = ReadStackPresetDynamicParam(ref localOffset , readBuffer , localStackInfo);
			if(dynamicResult == false)
			{
				return false;
			}

			//------------------------------------------------------------------------------------
			//ステアリング疑似音源定位環境情報
			//------------------------------------------------------------------------------------
			bool steeringResult = ReadStackSteeringEnvInfo(ref localOffset , readBuffer , localStackInfo);
			if(steeringResult == false)
			{
				return false;
			}
	
			offset = localOffset;
			return true;
		}

		//=================================================================================
		//スタック情報の読み込み（スタック基本情報）
		//=================================================================================
		private bool ReadStackBaseInfo( ref int offset , byte[] readBuffer , StackInformation localStackInfo )
		{
			// Reads the stack's ID, group, current preset, 98-byte name block, speaker count,
			// SYS_STACK_SPK_MAX speaker numbers, master speaker and source speaker. The fixed slot
			// count makes this part 110 + 2 × SYS_STACK_SPK_MAX bytes long.
			if((offset == 0) || (readBuffer.Length == 0) || (localStackInfo == null))
			{
				return false;
			}

			int localOffset = offset;
			int result;
			//------------------------------------------------------------------------------------
			//ＩＤ
			//------------------------------------------------------------------------------------
			ushort id;
			result = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned16Value(out id , readBuffer , localOffset);
			if(result == -1)
			{
				return false;
			}
			localStackInfo._id = id;
			localOffset += 2;

			//------------------------------------------------------------------------------------
			//グループ
			//------------------------------------------------------------------------------------
			ushort circle;
			result = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned16Value(out circle , readBuffer , localOffset);
			if(result == -1)
			{
				return false;
			}
			localStackInfo._circle = circle;
			localOffset += 2;

			//------------------------------------------------------------------------------------
			//プリセット番号
			//------------------------------------------------------------------------------------
			ushort presetNo;
			result = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned16Value(out presetNo , readBuffer , localOffset);
			if(result == -1)
			{
				return false;
			}
			localStackInfo._currentPresetNo = presetNo;
			localOffset += 2;

			//------------------------------------------------------------------------------------
			//名称
			//------------------------------------------------------------------------------------
			string name;
			result = ConvertControlFormatProcessor.ConvertStringFormat2Value(out name , readBuffer , localOffset);
			if(result == -1)
			{
				return false;
			}
			localStackInfo._name = name;
			localOffset += ProjectParameterIOProcessor.PRJ_PARAMETER_STACK_NAME_MAX + 2;

			//------------------------------------------------------------------------------------
			//スピーカ数
			//------------------------------------------------------------------------------------
			ushort spkCount;
			result = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned16Value(out spkCount , readBuffer , localOffset);
			if(result == -1)
			{
				return false;
			}
			// _speakerCnt says how many _speaker slots hold speakers; ReadStackLinkEndProc reads
			// only that many.
			localStackInfo._speakerCnt = spkCount;
			localOffset += 2;

			// All SYS_STACK_SPK_MAX slots are always present in the file, whatever the speaker count is.
			for(int i = 0;i < Constant.SYS_STACK_SPK_MAX;i++)
			{
				//------------------------------------------------------------------------------------
				//スピーカ番号配列
				//------------------------------------------------------------------------------------
				ushort spkNo;
				result = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned16Value(out spkNo , readBuffer , localOffset);
				if(result == -1)
				{
					return false;
				}
				localStackInfo._speaker[i] = spkNo;
				localOffset += 2;
			}

			//------------------------------------------------------------------------------------
			//マスタスピーカ
			//------------------------------------------------------------------------------------
			ushort masterSpkNo;
			result = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned16Value(out masterSpkNo , readBuffer , localOffset);
			if(result == -1)
			{
				return false;
			}
			localStackInfo._masterSpeaker = masterSpkNo;
			localOffset += 2;

			//------------------------------------------------------------------------------------
			//ソーススピーカ
			//------------------------------------------------------------------------------------
			ushort sourceSpkNo;
			result = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned16Value(out sourceSpkNo , readBuffer , localOffset);
			if(result == -1)
			{
				return false;
			}
			localStackInfo._sourceSpeaker = sourceSpkNo;
			localOffset += 2;

			offset = localOffset;
			return true;
		}

		//=================================================================================
		//スタック情報の読み込み（システムプリセット情報）
		//=================================================================================
		private bool ReadStackSystemPresetInfo( ref int offset , byte[] readBuffer , StackInformation localStackInfo )
		{
			// Reads exactly 100 two-byte entries into SystemPresetInformation._preset. The count
			// is a literal shared with WriteStackSystemPresetInfo, so the two must change
			// together.
			if((offset == 0) || (readBuffer.Length == 0) || (localStackInfo == null))
			{
				return false;
			}

			int localOffset = offset;
			int result;
			for(int i = 0;i < 100;i++)
			{
				//------------------------------------------------------------------------------------
				//システムプリセット配列
				//------------------------------------------------------------------------------------
				ushort spkNo;
				result = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned16Value(out spkNo , readBuffer , localOffset);
				if(result == -1)
				{
					return false;
				}
				// Values land in _preset[0] through _preset[99] in file order.
				localStackInfo.SystemPresetInformation._preset[i] = spkNo;
				localOffset += 2;
			}
			offset = localOffset;
			return true;
		}
		


		//=================================================================================
		//スタック情報の読み込み（同期スタック情報）
		//=================================================================================
		private bool ReadStackSyncInfo( ref int offset , byte[] readBuffer , StackInformation localStackInfo )
		{
			// Unpacks the low 7 bytes of one 8-byte word into StackSyncInformation._sync, the
			// lowest byte to _sync[6]; a byte is true only when it equals 1. Example:
			// 0x0000010000000001 sets _sync[1] and _sync[6] and clears the rest.
			if((offset == 0) || (readBuffer.Length == 0) || (localStackInfo == null))
			{
				return false;
			}

			int localOffset = offset;
			int result;
			//------------------------------------------------------------------------------------
			//同期部
			//------------------------------------------------------------------------------------
			ulong syncStack;
			result = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned64Value(out syncStack , readBuffer , localOffset);
			if(result == -1)
			{
				return false;
			}

			for(int i = 1;i < 8;i++)
			{
				//------------------------------------------------------------------------------------
				//同期設定
				//------------------------------------------------------------------------------------
				bool sync = false;
				if((byte)(syncStack & BYTE_MASK) == 1)
				{
					sync = true;
				}
				localStackInfo.StackSyncInformation._sync[7 - i] = sync;
				syncStack = syncStack >> 8;
			}
			localOffset += 8;

			offset = localOffset;
			return true;
		}

		//=================================================================================
		//スタック情報の読み込み（スタティックパラメータ情報）
		//=================================================================================
		private bool ReadStackPresetStaticParam( ref int offset , byte[] readBuffer , StackInformation localStackInfo )
		{
			// Reads the stack's static routing parameters: an 8-byte timestamp, a 2-byte item
			// count and that many items. Three item IDs are accepted, each decoded by its
			// ControlParameterFormatProcessor helper and stored into
			// RoutingPresetManager.RoutingStaticConfigure: the input selector per channel, the
			// output selector and the bundle per physical port. Any other ID fails the stack.
			if((offset == 0) || (readBuffer.Length == 0) || (localStackInfo == null))
			{
				return false;
			}

			int localOffset = offset;
			int result;

			//------------------------------------------------------------------------------------
			//タイムスタンプ
			//------------------------------------------------------------------------------------
			ulong timeStamp;
			result = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned64Value(out timeStamp , readBuffer , localOffset);
			if(result == -1)
			{
				return false;
			}
			localStackInfo.RoutingManager.RoutingPresetManager.RoutingStaticConfigure.TimeStamp = timeStamp;
			localOffset += 8;

			//------------------------------------------------------------------------------------
			//パラメータ項目数
			//------------------------------------------------------------------------------------
			ushort presetCount;
			result = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned16Value(out presetCount , readBuffer , localOffset);
			if(result == -1)
			{
				return false;
			}
			localOffset += 2;

			// Items may arrive in any order; each case locates its own target slot.
			for(int i = 0;i < presetCount;i++)
			{
				//------------------------------------------------------------------------------------
				//基本ヘッダ部
				//------------------------------------------------------------------------------------
				ushort parameterHeader = ControlParameterFormatProcessor.ControlParameterFormatHeader2Value(readBuffer , ref localOffset , readBuffer.Length);
				if(parameterHeader == (ushort)EnumParaGeterID.ERROR)
				{
					return false;
				}

				switch(parameterHeader)
				{
				    //------------------------------------------------------------------------------------
				    //ルーティング入力情報（Cobra-Net）
				    //------------------------------------------------------------------------------------
					case (ushort)EnumParaGeterID.STATIC_COBRA_SELECTOR:
					{
						RouteCobraSelectorTAG localStaticCobraSelecor = new RouteCobraSelectorTAG();
						byte localStaticCobraSelecorNo = 0;
						result = ControlParameterFormatProcessor.ControlParameterFormatStaticCobraInputSelector2Value(
						                                                                                               ref localStaticCobraSelecorNo , ref localStaticCobraSelecor ,
						                                                                                               readBuffer , ref localOffset , readBuffer.Length);
						if(result == -1)
						{
							return false;
						}
						// The channel index is looked up on RoutingManager.RoutingConfigure's
						// selector, while the values go into the static configuration's selector
						// at that index.
						int staticCobraIdx = localStackInfo.RoutingManager.RoutingConfigure.RouteCobraSelectorConfigure.GetChIndex(localStaticCobraSelecorNo);
						if(staticCobraIdx == -1)
						{
							return false;
						}

						//------------------------------------------------------------------------------------
						//Cobra-Netチャンネル
						//------------------------------------------------------------------------------------
						localStackInfo.RoutingManager.RoutingPresetManager.RoutingStaticConfigure.RouteCobraSelectorConfigure.Ch[staticCobraIdx]._enable    = localStaticCobraSelecor._enable;
						localStackInfo.RoutingManager.RoutingPresetManager.RoutingStaticConfigure.RouteCobraSelectorConfigure.Ch[staticCobraIdx]._physicalNo = localStaticCobraSelecor._physicalNo;
						localStackInfo.RoutingManager.RoutingPresetManager.RoutingStaticConfigure.RouteCobraSelectorConfigure.Ch[staticCobraIdx]._bundleCh   = localStaticCobraSelecor._bundleCh;
						break;
					}
				    //------------------------------------------------------------------------------------
				    //ルーティング出力情報（Cobra-Net）
				    //------------------------------------------------------------------------------------
					case (ushort)EnumParaGeterID.STATIC_COBRA_OUTSEL:
					{
						RouteOutputSelecctorTAG localStaticCobraOutSelecor = new RouteOutputSelecctorTAG();
						result = ControlParameterFormatProcessor.ControlParameterFormatStaticCobraOutputSelector2Value(
						                                                                                                ref localStaticCobraOutSelecor , 
						                                                                                                readBuffer , 
						                                                                                                ref localOffset , readBuffer.Length);
						if(result == -1)
						{
							return false;
						}
						//------------------------------------------------------------------------------------
						//Cobra-Net出力
						//------------------------------------------------------------------------------------
						localStackInfo.RoutingManager.RoutingPresetManager.RoutingStaticConfigure.RouteOutputSletectorConfigure.Enable   = localStaticCobraOutSelecor._enable;
						localStackInfo.RoutingManager.RoutingPresetManager.RoutingStaticConfigure.RouteOutputSletectorConfigure.Physical = localStaticCobraOutSelecor._physical;
						break;
					}
				    //------------------------------------------------------------------------------------
				    //ルーティングバンドル情報（Cobra-Net）
				    //------------------------------------------------------------------------------------
					case (ushort)EnumParaGeterID.STATIC_COBRA_BUNDLE:
					{
						RouteCobraBundleConfigureTAG localStaticCobraBndle = new RouteCobraBundleConfigureTAG();
						result = ControlParameterFormatProcessor.ControlParameterFormatStaticCobraBundle2Value(
						                                                                                       ref localStaticCobraBndle , 
						                                                                                       readBuffer , 
						                                                                                       ref localOffset , readBuffer.Length);
						if(result == -1)
						{
							return false;
						}

						//------------------------------------------------------------------------------------
						//Cobra-Netバンドル
						//------------------------------------------------------------------------------------
						localStackInfo.RoutingManager.RoutingPresetManager.RoutingStaticConfigure.RouteCobraBundleConfigure.Enable = localStaticCobraBndle._enable;
						// A false result from SetBundle fails the stack.
						bool bundleResult = localStackInfo.RoutingManager.RoutingPresetManager.RoutingStaticConfigure.RouteCobraBundleConfigure.SetBundle(
						                                                                                                                                 localStaticCobraBndle._physical , 
						                                                                                                                                 localStaticCobraBndle._bundleNo);
						if(bundleResult == false)
						{
							return false;
						}
						break;
					}
					default:
						return false;
				}
			}

			offset = localOffset;
			return true;
		}

		//=================================================================================
		//スタック情報の読み込み（ダイナミックパラメータ情報）
		//=================================================================================
		private bool ReadStackPresetDynamicParam( ref int offset , byte[] readBuffer , StackInformation localStackInfo )
		{
			// Reads one routing section per entry of RoutingPresetManager.RoutingConfigure: an
			// advanced-mode byte, a reserved byte, a 2-byte item count and the items. Accepted IDs
			// cover auto-mix, gate, ducker, fader, matrix, input selector and the Cobra input,
			// output and bundle settings; each decoder advances localOffset, and the values go
			// into that routing entry. Unlike the other helpers, this one accepts offset 0 and
			// rejects a null buffer.
			if((offset < 0) || (readBuffer == null) || (readBuffer.Length == 0) || (localStackInfo == null))
			{
				return false;
			}

			int localOffset = offset;
			int result;

			// Must walk the same RoutingConfigure array the writer used, one section per entry.
			for(int i = 0;i < localStackInfo.RoutingManager.RoutingPresetManager.RoutingConfigure.Length;i++)
			{
				RoutingConfigure localRouting = localStackInfo.RoutingManager.RoutingPresetManager.RoutingConfigure[i];
				//------------------------------------------------------------------------------------
				//拡張モード
				//------------------------------------------------------------------------------------
				if(readBuffer[localOffset++] == (byte)EnumAdvancedMode.ADVANCED)
				{
					// Only the ADVANCED value sets advanced mode; any other byte, including
					// NORMAL, clears it.
					localRouting.IsAdvancedMode = true;
				}
				else
				{
					localRouting.IsAdvancedMode = false;
				}
				// Skips the reserved byte after the mode byte.
				localOffset += 1;

				//------------------------------------------------------------------------------------
				//パラメータ項目数
				//------------------------------------------------------------------------------------
				ushort presetCount;
				result = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned16Value(out presetCount , readBuffer , localOffset);
				if(result == -1)
				{
					return false;
				}
				localOffset += 2;

				for(int j = 0;j < presetCount;j++)
				{
					//------------------------------------------------------------------------------------
					//基本ヘッダ部
					//------------------------------------------------------------------------------------
					ushort parameterHeader = ControlParameterFormatProcessor.ControlParameterFormatHeader2Value(readBuffer , ref localOffset , readBuffer.Length);
					if(parameterHeader == (ushort)EnumParaGeterID.ERROR)
					{
						return false;
					}

					switch(parameterHeader)
					{
					    //------------------------------------------------------------------------------------
					    //ルーティング　ミキサー情報（自動ミキシング）
					    //------------------------------------------------------------------------------------
						case (ushort)EnumParaGeterID.IN_AUMIX:
						{
							MixerAutoMixCfgTAG autoMixer = new MixerAutoMixCfgTAG();
							byte autoMixerNo = 0;
							result = ControlParameterFormatProcessor.ControlParameterFormatAutoMix2Value(
							                                                                             ref autoMixerNo , ref autoMixer , 
							                                                                             readBuffer , ref localOffset , readBuffer.Length);
							if(result == -1)
							{
								return false;
							}

							// Auto-mix, gate and ducker numbers all map through
							// RouteMixerConfigure.GetChIndex, and -1 rejects the stack.
							int localAutoMixIdx = localRouting.RouteMixerConfigure.GetChIndex(autoMixerNo);
							if(localAutoMixIdx == -1)
							{
								return false;
							}
							//------------------------------------------------------------------------------------
							//自動ミキシング
							//------------------------------------------------------------------------------------
							localRouting.RouteMixerConfigure.MixerAutoMixConfigure.Param[localAutoMixIdx]._filter = autoMixer._filter;
							break;
					    }
					    //------------------------------------------------------------------------------------
					    //ルーティング　ミキサー情報（ゲート）
					    //------------------------------------------------------------------------------------
						case (ushort)EnumParaGeterID.IN_GATE:
						{
							MixerGateCfgTAG gate = new MixerGateCfgTAG();
							byte gateNo = 0;
							result = ControlParameterFormatProcessor.ControlParameterFormatGate2Value(
							                                                                          ref gateNo , ref gate , readBuffer , 
							                                                                          ref localOffset , readBuffer.Length);
							if(result == -1)
							{
								return false;
							}
							
							int localGateIdx =  localRouting.RouteMixerConfigure.GetChIndex(gateNo);
							if(localGateIdx == -1)
							{
								return false;
							}
							//------------------------------------------------------------------------------------
							//ゲート
							//------------------------------------------------------------------------------------
							localRouting.RouteMixerConfigure.MixerGateConfigure.Param[localGateIdx]._thresh    = gate._thresh;
							localRouting.RouteMixerConfigure.MixerGateConfigure.Param[localGateIdx]._hystersis = gate._hystersis;
							localRouting.RouteMixerConfigure.MixerGateConfigure.Param[localGateIdx]._depth     = gate._depth;
							localRouting.RouteMixerConfigure.MixerGateConfigure.Param[localGateIdx]._hold      = gate._hold;
							localRouting.RouteMixerConfigure.MixerGateConfigure.Param[localGateIdx]._atack     = gate._atack;
							localRouting.RouteMixerConfigure.MixerGateConfigure.Param[localGateIdx]._release   = gate._release;
							localRouting.RouteMixerConfigure.MixerGateConfigure.Param[localGateIdx]._use       = gate._use;
							break;
					    }
					    //------------------------------------------------------------------------------------
					    //ルーティング　ミキサー情報（ダッカー）
					    //------------------------------------------------------------------------------------
						case (ushort)EnumParaGeterID.IN_DUCKER:
						{
							MixerDuckerCfgTAG ducker = new MixerDuckerCfgTAG();
							byte duckerNo = 0;
							result = ControlParameterFormatProcessor.ControlParameterFormatDucker2Value(
							                                                                            ref duckerNo , ref ducker , 
							                                                                            readBuffer , ref localOffset , readBuffer.Length);
							if(result == -1)
							{
								return false;
							}

							int duckIdx = localRouting.RouteMixerConfigure.GetChIndex(duckerNo);
							if(duckIdx == -1)
							{
								return false;
							}
							//------------------------------------------------------------------------------------
							//ダッカー情報
							//------------------------------------------------------------------------------------
							localRouting.RouteMixerConfigure.MixerDuckerConfigure.Param[duckIdx]._thresh   = ducker._thresh;
							localRouting.RouteMixerConfigure.MixerDuckerConfigure.Param[duckIdx]._priority = ducker._priority;
							localRouting.RouteMixerConfigure.MixerDuckerConfigure.Param[duckIdx]._depth    = ducker._depth;
							localRouting.RouteMixerConfigure.MixerDuckerConfigure.Param[duckIdx]._atack    = ducker._atack;
							localRouting.RouteMixerConfigure.MixerDuckerConfigure.Param[duckIdx]._release  = ducker._release;
							localRouting.RouteMixerConfigure.MixerDuckerConfigure.Param[duckIdx]._use      = ducker._use;
							break;
						}
					    //------------------------------------------------------------------------------------
					    //ルーティング　ミキサー情報（フェーダ情報）
					    //------------------------------------------------------------------------------------
						case (ushort)EnumParaGeterID.IN_FADER:
						    {
						        byte fromGroup = 0;
						        byte fromChannel = 0;
						        MixerFaderCfgTAG fader = new MixerFaderCfgTAG();
						        result = ControlParameterFormatProcessor.ControlParameterFormatFader2Value(
						                                                                                   ref fromGroup , ref fromChannel , ref fader , 
						                                                                                   readBuffer , ref localOffset , readBuffer.Length);
						        if(result == -1)
						        {
						            return false;
						        }

						        // Fader entries are keyed by group and channel, so the input
						        // faders and the two output faders that Export writes share this
						        // case.
						        int faderIdx = localRouting.RouteMixerConfigure.MixerFaderConfigure.GetChIndex(fromGroup , fromChannel);
						        if(faderIdx == -1)
						        {
						            return false;
						        }
						        //------------------------------------------------------------------------------------
						        //フェーダ
						        //------------------------------------------------------------------------------------
						        localRouting.RouteMixerConfigure.MixerFaderConfigure.Param[faderIdx]._group  = fader._group;
						        localRouting.RouteMixerConfigure.MixerFaderConfigure.Param[faderIdx]._fader  = fader._fader;
						        localRouting.RouteMixerConfigure.MixerFaderConfigure.Param[faderIdx]._grtrim = fader._grtrim;
						        localRouting.RouteMixerConfigure.MixerFaderConfigure.Param[faderIdx]._use    = fader._use;
						        break;
						    }
					    //------------------------------------------------------------------------------------
					    //ルーティング　ミキサー情報（Matrix）
					    //------------------------------------------------------------------------------------
						case (ushort)EnumParaGeterID.MX_MATRIX:
						    {
						        byte fromChannel = 0;
						        byte toChannel = 0;
						        MixerMatrixCfgTAG matrix = new MixerMatrixCfgTAG();
						        result = ControlParameterFormatProcessor.ControlParameterFormatMatrix2Value(
						                                                                                     ref fromChannel , ref toChannel , ref matrix , 
						                                                                                     readBuffer , ref localOffset , readBuffer.Length);
						        if(result == -1)
						        {
						            return false;
						        }
						        // A matrix cell needs both an input index and an output index;
						        // either lookup failing rejects the stack.
						        int fromIdx = localRouting.RouteMixerConfigure.MixerMatrixConfigure.GetInChIndex(fromChannel);
						        if(fromIdx == -1)
						        {
						            return false;
						        }
						        int toIdx = localRouting.RouteMixerConfigure.MixerMatrixConfigure.GetOutChIndex(toChannel);
						        if(toIdx == -1)
						        {
						            return false;
						        }
						        //------------------------------------------------------------------------------------
						        //マトリクス
						        //------------------------------------------------------------------------------------
						        localRouting.RouteMixerConfigure.MixerMatrixConfigure.Param[fromIdx,toIdx]._gain = matrix._gain;
						        localRouting.RouteMixerConfigure.MixerMatrixConfigure.Param[fromIdx,toIdx]._use  = matrix._use;
						        break;
						    }
					    //------------------------------------------------------------------------------------
					    //ルーティング　プロセッサ情報（入力選択情報）
					    //------------------------------------------------------------------------------------
						case (ushort)EnumParaGeterID.IN_SELECTOR:
						    {
						        // The input and output selectors have a single slot per routing
						        // entry, so these cases need no channel lookup.
						        RouteInputSelecctorTAG inputSelector = new RouteInputSelecctorTAG();
						        result = ControlParameterFormatProcessor.ControlParameterFormatProcessorInputSelector2Value(
						                                                                                                    ref inputSelector , readBuffer , 
						                                                                                                    ref localOffset , readBuffer.Length);
						        if(result == -1)
						        {
						            return false;
						        }
						        //------------------------------------------------------------------------------------
						        //入力選択情報
						        //------------------------------------------------------------------------------------
						        localRouting.RouteInputSelectorConfigure.Physical = inputSelector._physical;
						        localRouting.RouteInputSelectorConfigure.Ch       = inputSelector._ch;
						        localRouting.RouteInputSelectorConfigure.Gain     = inputSelector._gain;
						        break;
						    }
					    //------------------------------------------------------------------------------------
					    //ルーティング　プロセッサ情報（Cobra-Net入力選択情報）
					    //------------------------------------------------------------------------------------
						case (ushort)EnumParaGeterID.CO_IN_SELECTOR:
						    {
						        RouteCobraSelectorTAG routeInputCobraSelector = new RouteCobraSelectorTAG();
						        byte localNo = 0;
						        result = ControlParameterFormatProcessor.ControlParameterFormatCobraInputSelector2Value(
						                                                                                                ref localNo , ref routeInputCobraSelector , readBuffer , 
						                                                                                                ref localOffset , readBuffer.Length);
						        if(result == -1)
						        {
						            return false;
						        }

						        int localCoInSeleIdx = localRouting.RouteCobraSelectorConfigure.GetChIndex(localNo);
						        if(localCoInSeleIdx == -1)
						        {
						            return false;
						        }

						        //------------------------------------------------------------------------------------
						        //入力選択情報
						        //------------------------------------------------------------------------------------
						        localRouting.RouteCobraSelectorConfigure.Ch[localCoInSeleIdx]._enable    = routeInputCobraSelector._enable;
						        localRouting.RouteCobraSelectorConfigure.Ch[localCoInSeleIdx]._physicalNo = routeInputCobraSelector._physicalNo;
						        localRouting.RouteCobraSelectorConfigure.Ch[localCoInSeleIdx]._bundleCh   = routeInputCobraSelector._bundleCh;
						        break;
					    }
					    //------------------------------------------------------------------------------------
					    //ルーティング　プロセッサ情報（Cobra-Net出力選択情報）
					    //------------------------------------------------------------------------------------
						case (ushort)EnumParaGeterID.CO_OUT_SELECTOR:
						    {
						        RouteOutputSelecctorTAG routeCobraOut = new RouteOutputSelecctorTAG();
						        result = ControlParameterFormatProcessor.ControlParameterFormatCobraOutputSelector2Value(
						                                                                                                    ref routeCobraOut , readBuffer , 
						                                                                                                    ref localOffset , readBuffer.Length);
						        if(result == -1)
						        {
						            return false;
						        }
						        //------------------------------------------------------------------------------------
						        //出力選択情報
						        //------------------------------------------------------------------------------------
						        localRouting.RouteOutputSletectorConfigure.Enable   = routeCobraOut._enable;
						        localRouting.RouteOutputSletectorConfigure.Physical = routeCobraOut._physical;
						        break;
						    }
					    //------------------------------------------------------------------------------------
					    //ルーティング　プロセッサ情報（Cobra-Netバンドル情報）
					    //------------------------------------------------------------------------------------
						case (ushort)EnumParaGeterID.CO_BUNDLE:
						    {
						        RouteCobraBundleConfigureTAG routeCobraBundleConfigure = new RouteCobraBundleConfigureTAG();
						        result = ControlParameterFormatProcessor.ControlParameterFormatCobraBundle2Value(
						                                                                                          ref routeCobraBundleConfigure , readBuffer , 
						                                                                                          ref localOffset , readBuffer.Length);
						        if(result == -1)
						        {
						            return false;
						        }
						        //------------------------------------------------------------------------------------
						        //バンドル情報
						        //------------------------------------------------------------------------------------
						        localRouting.RouteCobraBundleConfigure.Enable = routeCobraBundleConfigure._enable;

						        bool bundleResult = localRouting.RouteCobraBundleConfigure.SetBundle(
						                                                                              routeCobraBundleConfigure._physical , 
						                                                                              routeCobraBundleConfigure._bundleNo);
						        if(bundleResult == false)
						        {
						            return false;
						        }
						        break;
						    }
					    default:
						    return false;
					}
				}
			}
			offset = localOffset;
			return true;
		}

		//=================================================================================
		//スタック情報の読み込み（ステアリング疑似音源定位環境情報）
		//=================================================================================
		private bool ReadStackSteeringEnvInfo( ref int offset , byte[] readBuffer , StackInformation localStackInfo )
		{
			// Reads steering environment data for each preset, 156 bytes each: width (8), base
			// point plus a reserved byte (2), stack x, y and angle (24), two audience entries of
			// use byte, reserved byte and four 8-byte values (68), the multi-steering and
			// auto-simulation bytes (2), and two beam entries of 2 skipped bytes plus angle, band
			// and valid distance (52).
			if((offset == 0) || (readBuffer.Length == 0) || (localStackInfo == null))
			{
				return false;
			}

			int localOffset = offset;
			int result;
			// SYS_SPK_PRESET_NUM entries, indexed the same way as SteeringSimulationInfo.
			for(int i = 0;i < Constant.SYS_SPK_PRESET_NUM;i++)
			{
				// Fresh structures per preset; the space structure is assigned first and SetSpace
				// then applies the width read from the file.
				SteeringEnvStackTAG steeringStack = new SteeringEnvStackTAG();
				SteeringEnvSpaceTAG steeringSpace = new SteeringEnvSpaceTAG();

				//------------------------------------------------------------------------------------
				//姿勢情報
				//------------------------------------------------------------------------------------
				long width;
				result = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Signed64Value(out width , readBuffer , localOffset);
				if(result == -1)
				{
					return false;
				}
				localOffset += 8;

				//------------------------------------------------------------------------------------
				//基点
				//------------------------------------------------------------------------------------
				steeringStack.base_point = readBuffer[localOffset++];
				// Skips the reserved byte after the base point.
				localOffset += 1;

				//------------------------------------------------------------------------------------
				//スタック座標
				//------------------------------------------------------------------------------------
				result = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Signed64Value(out steeringStack.x_pos , readBuffer , localOffset);
				if(result == -1)
				{
					return false;
				}
				localOffset += 8;
				result = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Signed64Value(out steeringStack.y_pos , readBuffer , localOffset);
				if(result == -1)
				{
					return false;
				}
				localOffset += 8;

				//------------------------------------------------------------------------------------
				//スタック向き
				//------------------------------------------------------------------------------------
				result = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Signed64Value(out steeringStack.angle , readBuffer , localOffset);
				if(result == -1)
				{
					return false;
				}
				localOffset += 8;

				// Space is replaced before SetSpace is called, then Stack is assigned, so this
				// preset's whole environment comes from the file.
				localStackInfo.SteeringSimulationManager.SteeringSimulationInfo[i].EnvInformation.Space = steeringSpace;
				localStackInfo.SteeringSimulationManager.SteeringSimulationInfo[i].EnvInformation.SetSpace(width);
				localStackInfo.SteeringSimulationManager.SteeringSimulationInfo[i].EnvInformation.Stack = steeringStack;

				//------------------------------------------------------------------------------------
				//聴取者情報
				//------------------------------------------------------------------------------------
				for(int j = 0;j < 2;j++)
				{
					//------------------------------------------------------------------------------------
					//使用フラグ
					//------------------------------------------------------------------------------------
					localStackInfo.SteeringSimulationManager.SteeringSimulationInfo[i].EnvInformation.Audience[j]._use = readBuffer[localOffset++];
					// Skips the reserved byte after the use flag; width is reused as scratch for
					// each 8-byte value below.
					localOffset += 1;
					//------------------------------------------------------------------------------------
					//座標
					//------------------------------------------------------------------------------------
					result = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Signed64Value(out width , readBuffer , localOffset);
					if(result == -1)
					{
						return false;
					}
					localStackInfo.SteeringSimulationManager.SteeringSimulationInfo[i].EnvInformation.Audience[j].x_pos = width;
					localOffset += 8;
					result = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Signed64Value(out width , readBuffer , localOffset);
					if(result == -1)
					{
						return false;
					}
					localStackInfo.SteeringSimulationManager.SteeringSimulationInfo[i].EnvInformation.Audience[j].y_pos = width;
					localOffset += 8;

					//------------------------------------------------------------------------------------
					//向き
					//------------------------------------------------------------------------------------
					result = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Signed64Value(out width , readBuffer , localOffset);
					if(result == -1)
					{
						return false;
					}
					localStackInfo.SteeringSimulationManager.SteeringSimulationInfo[i].EnvInformation.Audience[j].x_vec = width;
					localOffset += 8;
					result = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Signed64Value(out width , readBuffer , localOffset);
					if(result == -1)
					{
						return false;
					}
					localStackInfo.SteeringSimulationManager.SteeringSimulationInfo[i].EnvInformation.Audience[j].y_vec = width;
					localOffset += 8;
				}
				//------------------------------------------------------------------------------------
				//マルチステアリング
				//------------------------------------------------------------------------------------
				if(readBuffer[localOffset++] == (byte)(AppParameterSection.SteeringSimulation.SteeringMode.Multi))
				{
					// Only the stored Multi value sets multi-steering; anything else, such as the
					// Single value Export writes, clears it.
					localStackInfo.SteeringSimulationManager.SteeringSimulationInfo[i].IsMultiSteering = true;
				}
				else
				{
					localStackInfo.SteeringSimulationManager.SteeringSimulationInfo[i].IsMultiSteering = false;
				}

				//------------------------------------------------------------------------------------
				//自動シミュレーション
				//------------------------------------------------------------------------------------
				if(readBuffer[localOffset++] == (byte)(AppParameterSection.SteeringSimulation.SteeringMode.Auto))
				{
					// Likewise only Auto sets automatic simulation, and Manual or any other byte
					// clears it.
					localStackInfo.SteeringSimulationManager.SteeringSimulationInfo[i].IsAutoSimulation = true;
				}
				else
				{
					localStackInfo.SteeringSimulationManager.SteeringSimulationInfo[i].IsAutoSimulation = false;
				}

				// The two leading bytes of each beam entry, written by Export as the use flag and
				// a reserved zero, are stepped over without being stored.
				for(int j = 0;j < 2;j++)
				{
					//------------------------------------------------------------------------------------
					//音源定位環境シミュレーション
					//------------------------------------------------------------------------------------
					localOffset += 2;

					//------------------------------------------------------------------------------------
					//疑似音源定位情報
					//------------------------------------------------------------------------------------
					result = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Signed64Value(out width , readBuffer , localOffset);
					if(result == -1)
					{
						return false;
					}
					localStackInfo.SteeringSimulationManager.SteeringSimulationInfo[i].BeamSteeringInfo[j]._angle = width;
					localOffset += 8;

					//------------------------------------------------------------------------------------
					//疑似音源定位情報
					//------------------------------------------------------------------------------------
					result = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Signed64Value(out width , readBuffer , localOffset);
					if(result == -1)
					{
						return false;
					}
					localStackInfo.SteeringSimulationManager.SteeringSimulationInfo[i].BeamSteeringInfo[j]._band = width;
					localOffset += 8;

					//------------------------------------------------------------------------------------
					//疑似音源定位情報
					//------------------------------------------------------------------------------------
					result = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Signed64Value(out width , readBuffer , localOffset);
					if(result == -1)
					{
						return false;
					}
					localStackInfo.SteeringSimulationManager.SteeringSimulationInfo[i].BeamSteeringInfo[j]._validDistance = width;
					localOffset += 8;
				}
			}
			offset = localOffset;
			return true;
		}

		//=================================================================================
		//スタック連動情報の読み込み
		//=================================================================================
		private bool ReadStackLink( System.IO.BinaryReader rfile , ProjectParameter prjParameter )
		{
			// Reads the stack-link (group) block: CircleManager's ID counter, a group count, then
			// group records. Each record holds a skipped 4-byte length, ID, 98-byte name, stack
			// count, SYS_STACK_MAX stack numbers and one 100-byte entry per preset of a freshly
			// defaulted group. After parsing, ReadStackLinkEndProc builds the group's synchronised
			// speaker list from StackManager, and the group is added with ListAdd.
			if((rfile == null) || (prjParameter == null))
			{
				return false;
			}

			try
			{
				byte[] readBufferSize = new byte[ProjectParameterIOProcessor.PRJ_PARAMETER_BLOCK_ID_SIZE];

				//------------------------------------------------------------------------------------
				//読み込み
				//------------------------------------------------------------------------------------
				int readSize = rfile.Read(readBufferSize , 0 , ProjectParameterIOProcessor.PRJ_PARAMETER_BLOCK_ID_SIZE);
				if(readSize != ProjectParameterIOProcessor.PRJ_PARAMETER_BLOCK_ID_SIZE)
				{
					return false;
				}

				//------------------------------------------------------------------------------------
				//フォーマット変換：ブロックサイズ
				//------------------------------------------------------------------------------------
				uint blockSize;
				int result = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned32Value(out blockSize , readBufferSize , 0);
				if((result == -1) || (blockSize == 0))
				{
					return false;
				}

				byte[] readBufferGrp = new byte[blockSize];
				//------------------------------------------------------------------------------------
				//読み込み
				//------------------------------------------------------------------------------------
				readSize = rfile.Read(readBufferGrp , 0 , (int)blockSize);
				if(readSize != (int)blockSize)
				{
					return false;
				}

				int localOffset = 0;
				//------------------------------------------------------------------------------------
				//管理情報
				//------------------------------------------------------------------------------------
				ushort idCounter;
				result = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned16Value(out idCounter , readBufferGrp , localOffset);
				if(result == -1)
				{
					return false;
				}

				prjParameter.CircleManager._idCounter = idCounter;
				localOffset += 2;

				ushort circleCount;
				result = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned16Value(out circleCount , readBufferGrp , localOffset);
				if(result == -1)
				{
					return false;
				}
				localOffset += 2;

				// Removes from the front until the list is empty. This runs after the header
				// decodes, so a header failure leaves the existing groups in place.
				while(prjParameter.CircleManager.ListCircleInformation.Count > 0)
				{
					prjParameter.CircleManager.ListRemove(prjParameter.CircleManager.ListCircleInformation[0]);
				}

				for(int i = 0;i < circleCount;i++)
				{
					CircleInformation circleInfo = new CircleInformation();
					// SetDefault must run before the presets are read: the number of preset
					// entries parsed below is the length of the defaulted preset list, not a value
					// from the file.
					circleInfo.SetDefault();
					//------------------------------------------------------------------------------------
					//ブロックサイズ
					//------------------------------------------------------------------------------------
					uint spkBlockSize;
					result = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned32Value(out spkBlockSize , readBufferGrp , localOffset);
					if(result == -1)
					{
						return false;
					}
					// The group's length field is stepped over; parsing relies on the fixed layout
					// instead.
					localOffset += 4;

					//------------------------------------------------------------------------------------
					//ＩＤ
					//------------------------------------------------------------------------------------
					ushort id;
					result = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned16Value(out id , readBufferGrp , localOffset);
					if(result == -1)
					{
						return false;
					}
					circleInfo._id = id;
					localOffset += 2;

					//------------------------------------------------------------------------------------
					//名称
					//------------------------------------------------------------------------------------
					string name;
					// The name occupies the fixed 98-byte block.
					result = ConvertControlFormatProcessor.ConvertStringFormat2Value(out name , readBufferGrp , localOffset);
					if(result == -1)
					{
						return false;
					}
					circleInfo._name = name;
					localOffset += ProjectParameterIOProcessor.PRJ_PARAMETER_STACK_LINK_NAME_MAX + 2;

					//------------------------------------------------------------------------------------
					//スタック数
					//------------------------------------------------------------------------------------
					ushort stackCnt;
					result = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned16Value(out stackCnt , readBufferGrp , localOffset);
					if(result == -1)
					{
						return false;
					}
					// _stackCnt decides how many _stack slots ReadStackLinkEndProc uses.
					circleInfo._stackCnt = stackCnt;
					localOffset += 2;

					//------------------------------------------------------------------------------------
					//スタック配列
					//------------------------------------------------------------------------------------
					ushort stack;
					// All SYS_STACK_MAX stack slots are present, whatever the stack count is.
					for(int j = 0;j < Constant.SYS_STACK_MAX;j++)
					{
						result = HostNetByteOrderProcessor.ConvertNetByteOrderBytes2Unsigned16Value(out stack , readBufferGrp , localOffset);
						if(result == -1)
						{
							return false;
						}
						circleInfo._stack[j] = stack;
						localOffset += 2;
					}

					// The preset list comes from the defaulted group, and each entry is
					// overwritten in place.
					CirclePresetManager srcLinkInfo = circleInfo.PresetManager;
					//------------------------------------------------------------------------------------
					//プリセット
					//------------------------------------------------------------------------------------
					
					for(int j = 0;j < srcLinkInfo.ListCirclePresetInformation.Count;j++)
					{
						CirclePresetInformation linkPresetInfo = srcLinkInfo.ListCirclePresetInformation[j];

						if((readBufferGrp == null) || (localOffset < 0))
						{
							return false;
						}
						//------------------------------------------------------------------------------------
						//プリセット番号
						//------------------------------------------------------------------------------------
						linkPresetInfo.Number = readBufferGrp[localOffset++];
						//------------------------------------------------------------------------------------
						//予約
						//------------------------------------------------------------------------------------
						localOffset += 1;

						//------------------------------------------------------------------------------------
						//名称
						//------------------------------------------------------------------------------------
						string linkPresetName;
						result = ConvertControlFormatProcessor.ConvertStringFormat2Value(out linkPresetName , readBufferGrp , localOffset);
						if(result == -1)
						{
							return false;
						}
						linkPresetInfo.Name = linkPresetName;
						// Each preset entry is a 1-byte number, a reserved byte and a 98-byte
						// name, 100 bytes in all.
						localOffset += ProjectParameterIOProcessor.PRJ_PARAMETER_STACK_LINK_PRESET_NAME_MAX + 2;
					}

					// Runs before ListAdd, so the group is added with its sync speaker list
					// already built; this needs the stack block to have been read earlier in the
					// file.
					bool stackEndProcResult = ReadStackLinkEndProc(prjParameter , circleInfo);
					if(stackEndProcResult == false)
					{
						return false;
					}

					// A false result from ListAdd fails the block.
					bool listResult = prjParameter.CircleManager.ListAdd(circleInfo);
					if(listResult == false)
					{
						return false;
					}
				}
			}
			catch
			{
				return false;
			}
			return true;
		}

		//*************************************************************************************************
		//機能：同期スピーカ情報設定
		//引数：(IN/--)ProjectParameter	prjParameter	プロジェクトパラメータ
		//引数：(IN/--)CircleInformation	circleInfo		グループパラメータ
		//返値：true/false
		//機能説明：グループに属するスタックのスピーカを同期スピーカとして登録する。
		//*************************************************************************************************
		private bool ReadStackLinkEndProc( ProjectParameter prjParameter , CircleInformation circleInfo )
		{
			// For each of the first _stackCnt stack numbers, finds the stack in StackManager and
			// adds one SyncSpkInformation per speaker in that stack's first _speakerCnt slots. A
			// zero stack count needs no work, and a count above SYS_STACK_MAX is rejected because
			// the file holds only that many stack slots. Example: _stackCnt 2 naming stacks with 3
			// and 2 speakers yields five sync entries.
			if((prjParameter == null) || (circleInfo == null))
			{
				return false;
			}

			if(circleInfo._stackCnt == 0)
			{
				return true;
			}

			if(circleInfo._stackCnt > Constant.SYS_STACK_MAX)
			{
				return false;
			}

			// The group's sync list is locked while it is filled.
			lock(circleInfo.CircleSyncManager.ListSyncSpkInformation.SyncRoot)
			{
				for(int i = 0;i < circleInfo._stackCnt;i++)
				{
					ushort stackNo = circleInfo._stack[i];

					StackInformation stackInfo = prjParameter.StackManager.ListFind(stackNo);
					if(stackInfo == null)
					{
						// A stack number with no loaded stack ends the method with true, so the
						// stacks after it in the array are not visited.
						return true;
					}

					if(stackInfo._speakerCnt > Constant.SYS_STACK_MAX)
					{
						return false;
					}

					for(int j = 0;j < stackInfo._speakerCnt;j++)
					{
						SyncSpkInformation syncInfo = new SyncSpkInformation();

						// _speaker[j] is a speaker number, stored as the sync entry's speaker.
						syncInfo._spk = stackInfo._speaker[j];

						bool listResult = circleInfo.CircleSyncManager.ListAdd(syncInfo);
						if(listResult == false)
						{
							return false;
						}
					}
				}
			}
			return true;
		}

		public bool Export( string filepath , ProjectParameter prjParameter )
		{
			// Writes prjParameter to filepath in the format Import reads. Everything is formatted
			// into one 10,000,000-byte buffer and written with a single Write at the end, so a
			// failure in any block returns false before anything reaches the file, which
			// FileMode.Create has already created or truncated and which is then left empty.
			// Blocks are written in a fixed order, with stacks before the stack-link block as
			// Import requires.
			if((filepath.Length == 0) || (prjParameter == null))
			{
				return false;
			}

			try
			{
				// FileMode.Create creates the file or truncates an existing one as soon as the
				// stream opens.
				using(FileStream wStream = new FileStream(filepath , System.IO.FileMode.Create))
				{
					using(BinaryWriter wfile = new BinaryWriter(wStream))
					{
						//------------------------------------------------------------
						//Formatting
						//------------------------------------------------------------
						byte[] writeBuffer = new byte[10000000];
						// Next free byte in the buffer; each Write method advances it by ref. A
						// project larger than the buffer makes a direct index store throw or a
						// helper report -1, and both end in false.
						int writeOffset = 0;

						//=============================================================================
						//データファイル識別コード
						//=============================================================================
						if(!WriteDataFileIdCode(wfile , writeBuffer , ref writeOffset))
						{
							return false;
						}

						//=============================================================================
						//バージョン情報
						//=============================================================================
						if(!WriteVersion(wfile , writeBuffer , ref writeOffset))
						{
							return false;
						}

						//=============================================================================
						//追加パラメータ
						//=============================================================================
						if(!WriteSystemParameter(wfile , prjParameter , writeBuffer , ref writeOffset))
						{
							return false;
						}

						//=============================================================================
						//システムプリセット
						//=============================================================================
						if(!WriteSystemPreset(wfile , prjParameter , writeBuffer , ref writeOffset))
						{
							return false;
						}
			
						//=============================================================================
						//スタティックパラメータ
						//=============================================================================
						if(!WriteStaticParameter(wfile , prjParameter , writeBuffer , ref writeOffset))
						{
							return false;
						}
			
						//=============================================================================
						//Cobra-Net
						//=============================================================================
						if(!WriteCobraNet(wfile , prjParameter , writeBuffer , ref writeOffset))
						{
							return false;
						}
			
						//=============================================================================
						//セキュリティ
						//=============================================================================
						if(!WriteSecurity(wfile , prjParameter , writeBuffer , ref writeOffset))
						{
							return false;
						}
			
						//=============================================================================
						//ログフィルタリング
						//=============================================================================
						if(!WriteLogFilter(wfile , prjParameter , writeBuffer , ref writeOffset))
						{
							return false;
						}

						//=============================================================================
						//インピーダンスフィルタリング
						//=============================================================================
						if(!WriteImpedimentFilter(wfile , prjParameter , writeBuffer , ref writeOffset))
						{
							return false;
						}

						//=============================================================================
						//スピーカ
						//=============================================================================
						if(!WriteSpeakerInfo(wfile , prjParameter , writeBuffer , ref writeOffset))
						{
							return false;
						}
			
						//=============================================================================
						//スタック情報
						//=============================================================================
						if(!WriteStackInfo(wfile , prjParameter , writeBuffer , ref writeOffset))
						{
							return false;
						}
			
						//=============================================================================
						//グループ情報
						//=============================================================================
						if(!WriteStackLink(wfile , prjParameter , writeBuffer , ref writeOffset))
						{
							return false;
						}

						// The only write to the file; every block ID and length inside the buffer
						// has been filled in by now.
						wfile.Write(writeBuffer , 0 , writeOffset);
					}
				}
			}
			catch
			{
				return false;
			}
			return true;
		}

		public bool Export( string path , string filename , ProjectParameter prjParameter )
		{
			// Rejects an empty folder or file name before combining them; the combined path then
			// goes through the single-path overload's own checks.
			if((path.Length == 0) || (filename.Length == 0) || (prjParameter == null))
			{
				return false;
			}
			return Export(System.IO.Path.Combine(path , filename) , prjParameter);
		}

		//------------------------------------------------------------------------------------------------
		//説明：データファイル識別コード書き込み
		//------------------------------------------------------------------------------------------------
		private bool WriteDataFileIdCode( System.IO.BinaryWriter wfile , byte[] writeBuffer , ref int writeOffset )
		{
			// Appends the identification code with FormattingIdentifyCode, which returns the next
			// offset or -1. Like every Write method here, it only null-checks wfile, because the
			// file itself is written once in Export.
			if(wfile == null)
			{
				return false;
			}

			writeOffset = ConvertControlFormatProcessor.FormattingIdentifyCode(writeBuffer , writeOffset);
			if(writeOffset == -1)
			{
				return false;
			}
			return true;
		}

		//=================================================================================
		//追加パラメータ出力
		//=================================================================================
		private bool WriteSystemParameter( System.IO.BinaryWriter wfile , ProjectParameter prjParameter ,
		                                        byte[] writeBuffer , ref int writeOffset )
		{
			// Appends the system parameter block: ID, an empty length slot, the 8-byte timestamp,
			// then the patched length. Example: a block starting at offset 12 puts the ID at
			// 12–15, the length slot at 16–19 and the timestamp at 20–27, so writeOffset ends at
			// 28 and the length is 28 − (12 + 4) − 4 = 8.
			if(wfile == null)
			{
				return false;
			}

			//=================================================================================
			//ブロック識別ID
			//=================================================================================
			int backPoint = writeOffset;
			// The helper returns the offset just past the 4 bytes it wrote, or -1.
			writeOffset = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned32(PRJ_PARAMETER_SYSTEM_PARAMETER_BLOCK_ID , writeBuffer , writeOffset);
			if(writeOffset == -1)
			{
				return false;
			}
			// Leaves the 4-byte length slot empty until the payload is written.
			writeOffset = writeOffset + ProjectParameterIOProcessor.PRJ_PARAMETER_BLOCK_SIZE;

			//=================================================================================
			//追加パラメータデータ
			//=================================================================================
			writeOffset = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned64(prjParameter.SystemParameterManager.TimeStamp , writeBuffer , writeOffset);
			if(writeOffset == -1)
			{
				return false;
			}

			// Payload length = end − (block start + ID width) − length width, stored in the slot
			// right after the ID.
			int blockSize = writeOffset - (backPoint + ProjectParameterIOProcessor.PRJ_PARAMETER_PARAM_SIZE) - ProjectParameterIOProcessor.PRJ_PARAMETER_BLOCK_SIZE;
			int result = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned32((uint)blockSize , writeBuffer , backPoint + ProjectParameterIOProcessor.PRJ_PARAMETER_BLOCK_ID_SIZE);
			if(result == -1)
			{
				return false;
			}

			return true;
		}

		//------------------------------------------------------------------------------------------------
		//説明：バージョン情報書き込み
		//------------------------------------------------------------------------------------------------
		private bool WriteVersion( System.IO.BinaryWriter wfile , byte[] writeBuffer , ref int writeOffset )
		{
			// Appends the running application's version as 8 bytes; Import accepts only files that
			// carry the same value.
			if(wfile == null)
			{
				return false;
			}

			writeOffset = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned64(GetAppParameter().SystemConfig.Version , writeBuffer , writeOffset);
			if(writeOffset == -1)
			{
				return false;
			}
			return true;
		}

		//=================================================================================
		//システムプリセット出力
		//=================================================================================
		private bool WriteSystemPreset( System.IO.BinaryWriter wfile , ProjectParameter prjParameter ,
		                                        byte[] writeBuffer , ref int writeOffset )
		{
			// Appends the system preset block with a 2-byte payload taken from the default group's
			// current preset number, not from SystemPresetManager; on import this value goes into
			// SystemPresetManager._current and then into every group.
			if((wfile == null) || (prjParameter == null))
			{
				return false;
			}

			//=================================================================================
			//ブロック識別ID
			//=================================================================================
			int backPoint = writeOffset;
			writeOffset = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned32(PRJ_PARAMETER_SYSTEM_PRESET_BLOCK_ID , writeBuffer , writeOffset);
			if(writeOffset == -1)
			{
				return false;
			}
			writeOffset = writeOffset + ProjectParameterIOProcessor.PRJ_PARAMETER_BLOCK_SIZE;

			//=================================================================================
			//現在プリセット
			//=================================================================================
			writeOffset = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned16(prjParameter.CircleManager.GetDefaultCircle()._currentPresetNumber , writeBuffer , writeOffset);
			if(writeOffset == -1)
			{
				return false;
			}

			int blockSize = writeOffset - (backPoint + ProjectParameterIOProcessor.PRJ_PARAMETER_PARAM_SIZE) - ProjectParameterIOProcessor.PRJ_PARAMETER_BLOCK_SIZE;
			int result = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned32((uint)blockSize , writeBuffer , backPoint + ProjectParameterIOProcessor.PRJ_PARAMETER_BLOCK_ID_SIZE);
			if(result == -1)
			{
				return false;
			}
			return true;
		}

		//=================================================================================
		//スタティックパラメータ出力
		//=================================================================================
		private bool WriteStaticParameter( System.IO.BinaryWriter wfile , ProjectParameter prjParameter ,
		                                        byte[] writeBuffer , ref int writeOffset )
		{
			// Appends the static parameter block: timestamp, power-on memory, latency and
			// resolution bytes, then every Priority byte. The payload is 11 bytes plus the
			// Priority length, and ReadStaticParameter copies back at most the Priority length.
			if((wfile == null) || (prjParameter == null))
			{
				return false;
			}

			//=================================================================================
			//ブロック識別ID
			//=================================================================================
			int backPoint = writeOffset;
			writeOffset = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned32(PRJ_PARAMETER_STATIC_PARAMETER_BLOCK_ID , writeBuffer , writeOffset);
			if(writeOffset == -1)
			{
				return false;
			}
			writeOffset = writeOffset + ProjectParameterIOProcessor.PRJ_PARAMETER_BLOCK_SIZE;

			//=================================================================================
			//スタティックパラメータデータ
			//=================================================================================
			writeOffset = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned64(prjParameter.StaticParameterManager._timeStamp , writeBuffer , writeOffset);
			if(writeOffset == -1)
			{
				return false;
			}

			// Direct index stores; an overrun throws and is caught in Export.
			writeBuffer[writeOffset++] = prjParameter.StaticParameterManager.PowerOnMemoryConfigure.Pom;
			writeBuffer[writeOffset++] = prjParameter.StaticParameterManager.RouteCobraCfg.Latency;
			writeBuffer[writeOffset++] = prjParameter.StaticParameterManager.RouteCobraCfg.Resolution;
			foreach(byte priority in prjParameter.StaticParameterManager.RouteCobraCfg.Priority)
			{
				writeBuffer[writeOffset++] = priority;
			}

			int blockSize = writeOffset - (backPoint + ProjectParameterIOProcessor.PRJ_PARAMETER_PARAM_SIZE) - ProjectParameterIOProcessor.PRJ_PARAMETER_BLOCK_SIZE;
			int result = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned32((uint)blockSize , writeBuffer , backPoint + ProjectParameterIOProcessor.PRJ_PARAMETER_BLOCK_ID_SIZE);
			if(result == -1)
			{
				return false;
			}
			return true;
		}

		//=================================================================================
		//Cobra-Net出力
		//=================================================================================
		private bool WriteCobraNet( System.IO.BinaryWriter wfile , ProjectParameter prjParameter ,
		                                        byte[] writeBuffer , ref int writeOffset )
		{
			// Appends the COBRA_NET block: ID counter, record count, then one 102-byte record per
			// input through WriteCobraNetVariable, followed by the patched length. ReadCobraNet
			// requires the payload to be exactly 4 + 102 × count.
			if((wfile == null) || (prjParameter == null))
			{
				return false;
			}

			//=================================================================================
			//ブロック識別ID
			//=================================================================================
			int backPoint = writeOffset;
			writeOffset = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned32(PRJ_PARAMETER_COBRA_NET_BLOCK_ID , writeBuffer , writeOffset);
			if(writeOffset == -1)
			{
				return false;
			}
			writeOffset = writeOffset + ProjectParameterIOProcessor.PRJ_PARAMETER_BLOCK_SIZE;

			//=================================================================================
			//Cobra-Net情報
			//=================================================================================
			writeOffset = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned16(prjParameter.CobraNetManager._idCounter , writeBuffer , writeOffset);
			if(writeOffset == -1)
			{
				return false;
			}

			ushort recordNum = (ushort)prjParameter.CobraNetManager.ListCobraInputInformation.Count;
			writeOffset = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned16(recordNum , writeBuffer , writeOffset);
			if(writeOffset == -1)
			{
				return false;
			}

			// The input list is locked while its records are written and the length is patched.
			lock(prjParameter.CobraNetManager.ListCobraInputInformation.SyncRoot)
			{
				ushort bundleCalc = (ushort)prjParameter.CobraNetManager.ListCobraInputInformation.Count;

				if(bundleCalc != 0)
				{
					bool returnResult = WriteCobraNetVariable(wfile , prjParameter , writeBuffer , ref writeOffset);
					if(!returnResult)
					{
						return false;
					}
				}

				int blockSize = writeOffset - (backPoint + ProjectParameterIOProcessor.PRJ_PARAMETER_PARAM_SIZE) - ProjectParameterIOProcessor.PRJ_PARAMETER_BLOCK_SIZE;
				int result = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned32((uint)blockSize , writeBuffer , backPoint + ProjectParameterIOProcessor.PRJ_PARAMETER_BLOCK_ID_SIZE);
				if(result == -1)
				{
					return false;
				}
			}
			return true;
		}

		//=================================================================================
		//Cobra-Net出力（可変部）
		//=================================================================================
		private bool WriteCobraNetVariable( System.IO.BinaryWriter wfile , ProjectParameter prjParameter , byte[] writeBuffer , ref int writeOffset )
		{
			// Writes each input's ID, bundle and a 98-byte name block (the 96-character maximum
			// plus 2) in list order, each record 102 bytes.
			if((wfile == null) || (prjParameter == null))
			{
				return false;
			}

			int count = prjParameter.CobraNetManager.ListCobraInputInformation.Count;
			for(int i = 0;i < count;i++)
			{
				writeOffset = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned16(prjParameter.CobraNetManager.ListCobraInputInformation[i]._id , writeBuffer , writeOffset);
				if(writeOffset == -1)
				{
					return false;
				}
				writeOffset = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned16(prjParameter.CobraNetManager.ListCobraInputInformation[i]._bundle , writeBuffer , writeOffset);
				if(writeOffset == -1)
				{
					return false;
				}
				writeOffset = ConvertControlFormatProcessor.FormattingStringBlock(
				                                                                  ProjectParameterIOProcessor.PRJ_PARAMETER_BUNDLE_NAME_MAX , 
				                                                                  prjParameter.CobraNetManager.ListCobraInputInformation[i]._name , writeBuffer , writeOffset);
				if(writeOffset == -1)
				{
					return false;
				}
			}
			return true;
		}

		//=================================================================================
		//セキュリティ情報の書き込み
		//=================================================================================
		private bool WriteSecurity( System.IO.BinaryWriter wfile , ProjectParameter prjParameter , byte[] writeBuffer , ref int writeOffset )
		{
			// Appends the security block: the mode byte (1 on, 0 off), a reserved zero, then the
			// filter settings and password through WriteSecurityFilters, followed by the patched
			// length. ReadSecurity accepts the result only if the payload comes to exactly 174
			// bytes.
			if((wfile == null) || (prjParameter == null))
			{
				return false;
			}

			//=================================================================================
			//ブロック識別ID
			//=================================================================================
			int backPoint = writeOffset;
			writeOffset = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned32(PRJ_PARAMETER_SEQURITY_BLOCK_ID , writeBuffer , writeOffset);
			if(writeOffset == -1)
			{
				return false;
			}
			writeOffset = writeOffset + ProjectParameterIOProcessor.PRJ_PARAMETER_BLOCK_SIZE;

			//=================================================================================
			//セキュリティ情報
			//=================================================================================
			byte security = 0;
			if(prjParameter.SecurityManager._securityMode == true)
			{
				security = PRJ_PARAMETER_SEQURITY_MODE_ON;
			}
			writeBuffer[writeOffset++] = security;
			// Reserved byte; ReadSecurity skips it.
			writeBuffer[writeOffset++] = 0;

			//------------------------------------------------------------------------------------
			//セキュリティ情報
			//------------------------------------------------------------------------------------
			if(!WriteSecurityFilters(wfile , prjParameter , writeBuffer , ref writeOffset))
			{
				return false;
			}

			int blockSize = writeOffset - (backPoint + ProjectParameterIOProcessor.PRJ_PARAMETER_PARAM_SIZE) - ProjectParameterIOProcessor.PRJ_PARAMETER_BLOCK_SIZE;
			int result = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned32((uint)blockSize , writeBuffer , backPoint + ProjectParameterIOProcessor.PRJ_PARAMETER_BLOCK_ID_SIZE);
			if(result == -1)
			{
				return false;
			}
			return true;
		}

		//=================================================================================
		//セキュリティ情報の書き込み
		//=================================================================================
		private bool WriteSecurityFilters( System.IO.BinaryWriter wfile , ProjectParameter prjParameter , byte[] writeBuffer , ref int writeOffset)
		{
			// Writes the fields that ReadSecurityFiltering and ReadSecurityPassword read, in the
			// same order: three 2-byte settings, one 2-byte store-preset count per preset, two
			// more 2-byte settings, then the password as a 96-plus-2 byte string block.
			if((wfile == null) || (prjParameter == null))
			{
				return false;
			}

			//------------------------------------------------------------------------------------
			//ユーザレベル設定
			//------------------------------------------------------------------------------------
			writeOffset = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned16(prjParameter.SecurityManager.SecurityConfigure._userlvlsetting , writeBuffer , writeOffset);
			if(writeOffset == -1)
			{
				return false;
			}

			//------------------------------------------------------------------------------------
			//変更可能項目
			//------------------------------------------------------------------------------------
			writeOffset = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned16(prjParameter.SecurityManager.SecurityConfigure._chgitems , writeBuffer , writeOffset);
			if(writeOffset == -1)
			{
				return false;
			}

			//------------------------------------------------------------------------------------
			//変更可能項目名
			//------------------------------------------------------------------------------------
			writeOffset = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned16(prjParameter.SecurityManager.SecurityConfigure._chgitemname , writeBuffer , writeOffset);
			if(writeOffset == -1)
			{
				return false;
			}

			//------------------------------------------------------------------------------------
			//プリセット保存可能数
			//------------------------------------------------------------------------------------
			for(int i = 0;i < Constant.SYS_SPK_PRESET_NUM;i++)
			{
				// One count per preset, from _storepreset[0] upward.
				writeOffset = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned16(prjParameter.SecurityManager.SecurityConfigure._storepreset[i] , writeBuffer , writeOffset);
				if(writeOffset == -1)
				{
					return false;
				}
			}

			//------------------------------------------------------------------------------------
			//制御フィルタ設定
			//------------------------------------------------------------------------------------
			writeOffset = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned16(prjParameter.SecurityManager.SecurityConfigure._ctrlfilters , writeBuffer , writeOffset);
			if(writeOffset == -1)
			{
				return false;
			}

			//------------------------------------------------------------------------------------
			//指向性制御設定
			//------------------------------------------------------------------------------------
			writeOffset = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned16(prjParameter.SecurityManager.SecurityConfigure._beamsteering , writeBuffer , writeOffset);
			if(writeOffset == -1)
			{
				return false;
			}

			//=================================================================================
			//セキュリティ管理者側情報
			//=================================================================================
			writeOffset = ConvertControlFormatProcessor.FormattingStringBlock(
			                                                                  ProjectParameterIOProcessor.PRJ_PARAMETER_SEQURITY_MANAGER_PASSWORD_MAX , 
			                                                                  prjParameter.SecurityManager.SecurityAdminInformation.password , writeBuffer , writeOffset);
			if(writeOffset == -1)
			{
				return false;
			}
			
			return true;
		}


		//=================================================================================
		//ログフィルタリング情報の書き込み
		//=================================================================================
		private bool WriteLogFilter( System.IO.BinaryWriter wfile , ProjectParameter prjParameter , byte[] writeBuffer , ref int writeOffset )
		{
			// Appends the 14-byte log filtering block: two reserved zeros, the ten flag bytes in
			// ReadLogFilter's order, two more reserved zeros, then the patched length.
			if((wfile == null) || (prjParameter == null))
			{
				return false;
			}

			//=================================================================================
			//ブロック識別ID
			//=================================================================================
			int backPoint = writeOffset;
			writeOffset = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned32(PRJ_PARAMETER_LOG_FILTERING_BLOCK_ID , writeBuffer , writeOffset);
			if(writeOffset == -1)
			{
				return false;
			}
			writeOffset = writeOffset + ProjectParameterIOProcessor.PRJ_PARAMETER_BLOCK_SIZE;

			//=================================================================================
			//ログフィルタリング情報
			//=================================================================================
			writeBuffer[writeOffset++] = 0;//KEEP
			// The two leading reserved zeros; ReadLogFilter starts at payload offset 2 to skip
			// them, and it does not read the two trailing zeros.
			writeBuffer[writeOffset++] = 0;//KEEP
			//------------------------------------------------------------------------------------
			//プリセット変更
			//------------------------------------------------------------------------------------
			writeBuffer[writeOffset++] = prjParameter.LogFilteringParameter._changePreset;
			//------------------------------------------------------------------------------------
			//プリセット呼出し
			//------------------------------------------------------------------------------------
			writeBuffer[writeOffset++] = prjParameter.LogFilteringParameter._loadPreset;
			//------------------------------------------------------------------------------------
			//プリセット保存
			//------------------------------------------------------------------------------------
			writeBuffer[writeOffset++] = prjParameter.LogFilteringParameter._storePreset;
			//------------------------------------------------------------------------------------
			//プリセット同期
			//------------------------------------------------------------------------------------
			writeBuffer[writeOffset++] = prjParameter.LogFilteringParameter._syncPreset;
			//------------------------------------------------------------------------------------
			//スタック追加
			//------------------------------------------------------------------------------------
			writeBuffer[writeOffset++] = prjParameter.LogFilteringParameter._addStack;
			//------------------------------------------------------------------------------------
			//スタック削除
			//------------------------------------------------------------------------------------
			writeBuffer[writeOffset++] = prjParameter.LogFilteringParameter._removeStack;
			//------------------------------------------------------------------------------------
			//スタック設定変更
			//------------------------------------------------------------------------------------
			writeBuffer[writeOffset++] = prjParameter.LogFilteringParameter._changeStack;
			//------------------------------------------------------------------------------------
			//スタック接続変更
			//------------------------------------------------------------------------------------
			writeBuffer[writeOffset++] = prjParameter.LogFilteringParameter._moveStack;
			//------------------------------------------------------------------------------------
			//通信設定変更
			//------------------------------------------------------------------------------------
			writeBuffer[writeOffset++] = prjParameter.LogFilteringParameter._operationComm;
			//------------------------------------------------------------------------------------
			//ファイル保存操作
			//------------------------------------------------------------------------------------
			writeBuffer[writeOffset++] = prjParameter.LogFilteringParameter._operationProject;
			//------------------------------------------------------------------------------------
			//配置密度モード切替
			//------------------------------------------------------------------------------------
			writeBuffer[writeOffset++] = 0;//KEEP
			//------------------------------------------------------------------------------------
			//パワーオンメモリ
			//------------------------------------------------------------------------------------
			writeBuffer[writeOffset++] = 0;//KEEP

			int blockSize = writeOffset - (backPoint + ProjectParameterIOProcessor.PRJ_PARAMETER_PARAM_SIZE) - ProjectParameterIOProcessor.PRJ_PARAMETER_BLOCK_SIZE;
			int result = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned32((uint)blockSize , writeBuffer , backPoint + ProjectParameterIOProcessor.PRJ_PARAMETER_BLOCK_ID_SIZE);
			if(result == -1)
			{
				return false;
			}
			return true;
		}


		//=================================================================================
		//インピーダンスフィルタリング情報
		//=================================================================================
		private bool WriteImpedimentFilter( System.IO.BinaryWriter wfile , ProjectParameter prjParameter , byte[] writeBuffer , ref int writeOffset )
		{
			// Appends the 12-byte impediment filtering block: the eight setting bytes in
			// ReadImpedimentFilter's order, four reserved zeros, then the patched length.
			if((wfile == null) || (prjParameter == null))
			{
				return false;
			}

			//=================================================================================
			//ブロック識別ID
			//=================================================================================
			int backPoint = writeOffset;
			writeOffset = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned32(PRJ_PARAMETER_IMPEDIMENT_FILTERING_BLOCK_ID , writeBuffer , writeOffset);
			if(writeOffset == -1)
			{
				return false;
			}
			writeOffset = writeOffset + ProjectParameterIOProcessor.PRJ_PARAMETER_BLOCK_SIZE;

			//=================================================================================
			//インピーダンスフィルタリング情報
			//=================================================================================
			//------------------------------------------------------------------------------------
			//ログ保存機能
			//------------------------------------------------------------------------------------
			writeBuffer[writeOffset++] = prjParameter.ImpedimentFilteringParameter._saveLog;
			//------------------------------------------------------------------------------------
			//温度
			//------------------------------------------------------------------------------------
			writeBuffer[writeOffset++] = prjParameter.ImpedimentFilteringParameter._temperature;
			//------------------------------------------------------------------------------------
			//過電流
			//------------------------------------------------------------------------------------
			writeBuffer[writeOffset++] = prjParameter.ImpedimentFilteringParameter._overCurrent;
			//------------------------------------------------------------------------------------
			//VCC
			//------------------------------------------------------------------------------------
			writeBuffer[writeOffset++] = prjParameter.ImpedimentFilteringParameter._vcc;
			//------------------------------------------------------------------------------------
			//Cobra-Net DSP
			//------------------------------------------------------------------------------------
			writeBuffer[writeOffset++] = prjParameter.ImpedimentFilteringParameter._cobranetDsp;
			//------------------------------------------------------------------------------------
			//制御DSP
			//------------------------------------------------------------------------------------
			writeBuffer[writeOffset++] = prjParameter.ImpedimentFilteringParameter._controlDsp;
			//------------------------------------------------------------------------------------
			//故障信号入力
			//------------------------------------------------------------------------------------
			writeBuffer[writeOffset++] = prjParameter.ImpedimentFilteringParameter._faultIn;
			//------------------------------------------------------------------------------------
			//ネットワーク
			//------------------------------------------------------------------------------------
			writeBuffer[writeOffset++] = prjParameter.ImpedimentFilteringParameter._network;
			//------------------------------------------------------------------------------------
			//空き
			//------------------------------------------------------------------------------------
			writeBuffer[writeOffset++] = 0;//KEEP
			//------------------------------------------------------------------------------------
			//空き
			//------------------------------------------------------------------------------------
			writeBuffer[writeOffset++] = 0;//KEEP
			//------------------------------------------------------------------------------------
			//空き
			//------------------------------------------------------------------------------------
			writeBuffer[writeOffset++] = 0;//KEEP
			//------------------------------------------------------------------------------------
			//空き
			//------------------------------------------------------------------------------------
			writeBuffer[writeOffset++] = 0;//KEEP

			int blockSize = writeOffset - (backPoint + ProjectParameterIOProcessor.PRJ_PARAMETER_PARAM_SIZE) - ProjectParameterIOProcessor.PRJ_PARAMETER_BLOCK_SIZE;
			int result = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned32((uint)blockSize , writeBuffer , backPoint + ProjectParameterIOProcessor.PRJ_PARAMETER_BLOCK_ID_SIZE);
			if(result == -1)
			{
				return false;
			}
			return true;
		}


		//=================================================================================
		//スピーカ情報の書き込み
		//=================================================================================
		private bool WriteSpeakerInfo( System.IO.BinaryWriter wfile , ProjectParameter prjParameter , byte[] writeBuffer , ref int writeOffset )
		{
			// Appends the speaker block while holding the speaker list's lock: a zero 4-byte
			// field, the ID counter, the count and one record per speaker. Each speaker is first
			// copied into one reusable SpkInformation with Copy, and that copy is what
			// WriteSpeakerDetail formats. The inner try turns an exception during formatting into
			// false.
			if((wfile == null) || (prjParameter == null))
			{
				return false;
			}

			lock(prjParameter.SpkManager.ListSpkInformation.SyncRoot)
			{
				// The count is captured under the lock, so the header count and the records
				// written agree.
				ushort spkCount = (ushort)prjParameter.SpkManager.ListSpkInformation.Count;

				//------------------------------------------------------------------------------------
				//ブロック識別ID
				//------------------------------------------------------------------------------------
				int backPoint = writeOffset;
				writeOffset = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned32(PRJ_PARAMETER_SPEAKER_BLOCK_ID , writeBuffer , writeOffset);
				if(writeOffset == -1)
				{
					return false;
				}
				writeOffset = writeOffset + ProjectParameterIOProcessor.PRJ_PARAMETER_BLOCK_SIZE;

				//=================================================================================
				//起動
				//=================================================================================
				uint boot = 0;
				// Written as zero; ReadSpeakerInfo skips these 4 bytes.
				writeOffset = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned32(boot , writeBuffer , writeOffset);
				if(writeOffset == -1)
				{
					return false;
				}

				//=================================================================================
				//スピーカ情報
				//=================================================================================
				writeOffset = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned16(prjParameter.SpkManager._idCounter , writeBuffer , writeOffset);
				if(writeOffset == -1)
				{
					return false;
				}
				writeOffset = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned16(spkCount , writeBuffer , writeOffset);
				if(writeOffset == -1)
				{
					return false;
				}

				try
				{
					// One object reused for every speaker; Copy refreshes it from the list entry
					// before each record is formatted.
					SpkInformation wSpkInformation = new SpkInformation();
					for(int i = 0;i < spkCount;i++)
					{
						wSpkInformation.Copy(prjParameter.SpkManager.ListSpkInformation[i]);
						bool wSpkInfoResult = WriteSpeakerDetail(wfile , wSpkInformation , writeBuffer , ref writeOffset);
						if(!wSpkInfoResult)
						{
							return false;
						}
					}

					int blockSize = writeOffset - (backPoint + ProjectParameterIOProcessor.PRJ_PARAMETER_PARAM_SIZE) - ProjectParameterIOProcessor.PRJ_PARAMETER_BLOCK_SIZE;
					int result = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned32((uint)blockSize , writeBuffer , backPoint + ProjectParameterIOProcessor.PRJ_PARAMETER_BLOCK_ID_SIZE);
					if(result == -1)
					{
						return false;
					}
				}
				catch
				{
					return false;
				}
			}

			return true;
		}

		//=================================================================================
		//スピーカ情報の書き込み（スピーカ詳細情報）
		//=================================================================================
		private bool WriteSpeakerDetail( System.IO.BinaryWriter wfile , SpkInformation spkInfo , byte[] writeBuffer , ref int writeOffset )
		{
			// Writes one speaker record: a 4-byte length prefix filled in last, then ID, stack,
			// group, current preset, name block, link section, timestamps, static list, dynamic
			// lists, grouping words and security levels, in the order ReadSpeakerDetail parses
			// them.
			if((wfile == null) || (spkInfo == null))
			{
				return false;
			}

			//------------------------------------------------------------------------------------
			//ブロック長
			//------------------------------------------------------------------------------------
			int backPoint = writeOffset;
			// Reserves the record's length prefix, filled in after all parts are written.
			writeOffset = writeOffset + ProjectParameterIOProcessor.PRJ_PARAMETER_BLOCK_SIZE;

			//------------------------------------------------------------------------------------
			//出力定義情報（スピーカ詳細情報）
			//------------------------------------------------------------------------------------
			//■■-----------------------------------------------------------------------------------
			//■■　ＩＤ（short）
			//■■-----------------------------------------------------------------------------------
			writeOffset = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned16(spkInfo._idx , writeBuffer , writeOffset);
			if(writeOffset == -1)
			{
				return false;
			}
			//■■-----------------------------------------------------------------------------------
			//■■　ソース（short）
			//■■-----------------------------------------------------------------------------------
			writeOffset = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned16(spkInfo._stack , writeBuffer , writeOffset);
			if(writeOffset == -1)
			{
				return false;
			}
			//■■-----------------------------------------------------------------------------------
			//■■　グループ（short）
			//■■-----------------------------------------------------------------------------------
			writeOffset = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned16(spkInfo._circle , writeBuffer , writeOffset);
			if(writeOffset == -1)
			{
				return false;
			}
			//■■-----------------------------------------------------------------------------------
			//■■　現在プリセット番号（short）
			//■■-----------------------------------------------------------------------------------
			writeOffset = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned16(spkInfo._currentPresetNo , writeBuffer , writeOffset);
			if(writeOffset == -1)
			{
				return false;
			}
			//■■-----------------------------------------------------------------------------------
			//■■　名称
			//■■-----------------------------------------------------------------------------------
			writeOffset = ConvertControlFormatProcessor.FormattingStringBlock(
			                                                                  ProjectParameterIOProcessor.PRJ_PARAMETER_SPEAKER_NAME_MAX , 
			                                                                  spkInfo._name , writeBuffer , writeOffset);
			if(writeOffset == -1)
			{
				return false;
			}

			// The link and timestamp writers take the offset by ref and refuse offset 0, which
			// cannot occur this far into a block.
			bool linkResult = WriteLinkSpkInfo(ref writeOffset , writeBuffer , spkInfo);
			if(linkResult == false)
			{
				return false;
			}

			linkResult = WritePresetTimeStamp(ref writeOffset , writeBuffer , spkInfo);
			if(linkResult == false)
			{
				return false;
			}

			//------------------------------------------------------------------------------------
			//出力定義情報（スタティックパラメータ）
			//------------------------------------------------------------------------------------
			bool spkInfoResult = WritePresetStaticParam(wfile , spkInfo , writeBuffer , ref writeOffset);
			if(spkInfoResult == false)
			{
				return false;
			}

			//------------------------------------------------------------------------------------
			//出力定義情報（ダイナミックパラメータ）
			//------------------------------------------------------------------------------------
			bool spkDynamicResult = WritePresetDynamicParam(wfile , spkInfo , writeBuffer , ref writeOffset);
			if(spkDynamicResult == false)
			{
				return false;
			}
			
			//------------------------------------------------------------------------------------
			//出力定義情報（グループ連動情報）
			//------------------------------------------------------------------------------------
			bool spkGroupResult = WritePresetGrouping(wfile , spkInfo , writeBuffer , ref writeOffset);
			if(spkGroupResult == false)
			{
				return false;
			}

			//------------------------------------------------------------------------------------
			//出力定義情報（セキュリティ情報）
			//------------------------------------------------------------------------------------
			bool securityResult = WritePresetSecurity(wfile , spkInfo , writeBuffer , ref writeOffset);
			if(securityResult == false)
			{
				return false;
			}

			// The prefix counts the bytes after itself: end − start − 4. ReadSpeakerDetail
			// requires it to be at least 378.
			int dataSize = writeOffset - backPoint - ProjectParameterIOProcessor.PRJ_PARAMETER_BLOCK_SIZE;
			int result = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned32((uint)dataSize , writeBuffer , backPoint);
			if(result == -1)
			{
				return false;
			}
			return true;
		}

		//------------------------------------------------------------------------------------------------
		//説明：スピーカ情報の書き込み（リンクスピーカ情報）
		//------------------------------------------------------------------------------------------------
		private bool WriteLinkSpkInfo( ref int writeOffset , byte[] writeBuffer , SpkInformation spkInfo )
		{
			// Writes the 16-byte link section: flag (ENABLE when linked, DISABLE otherwise), a
			// reserved zero, the link ID, the 8-byte MAC address and the 4-byte IP address.
			if((writeOffset == 0) || (writeBuffer == null) || (spkInfo == null))
			{
				return false;
			}

			//------------------------------------------------------------------------------------
			//リンク可不可可能区分
			//------------------------------------------------------------------------------------
			byte islinked = PRJ_PARAMETER_SPEAKER_LINK_DISABLE;
			if(spkInfo._isLinked)
			{
				islinked = PRJ_PARAMETER_SPEAKER_LINK_ENABLE;
			}
			writeBuffer[writeOffset++] = islinked;
			writeBuffer[writeOffset++] = 0;//空き

			//------------------------------------------------------------------------------------
			//リンクスピーカ　ＩＤ
			//------------------------------------------------------------------------------------
			writeOffset = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned16(spkInfo.LinkSpkInformation._spkID , writeBuffer , writeOffset);
			if(writeOffset == -1)
			{
				return false;
			}

			//------------------------------------------------------------------------------------
			//リンクスピーカ　ＭＡＣアドレス
			//------------------------------------------------------------------------------------
			writeOffset = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned64(spkInfo.LinkSpkInformation._spkMacAddress , writeBuffer , writeOffset);
			if(writeOffset == -1)
			{
				return false;
			}

			//------------------------------------------------------------------------------------
			//リンクスピーカ　ＩＰアドレス
			//------------------------------------------------------------------------------------
			writeOffset = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned32(spkInfo.LinkSpkInformation._spkAddress , writeBuffer , writeOffset);
			if(writeOffset == -1)
			{
				return false;
			}
			return true;
		}

		//------------------------------------------------------------------------------------------------
		//説明：スピーカ情報の書き込み（Timestamp情報）
		//------------------------------------------------------------------------------------------------
		private bool WritePresetTimeStamp( ref int writeOffset , byte[] writeBuffer , SpkInformation spkInfo )
		{
			// Writes the SYS_SPK_PRESET_NUM timestamps, 8 bytes each, in index order.
			if((writeOffset == 0) || (writeBuffer == null) || (spkInfo == null))
			{
				return false;
			}

			for(int i = 0;i < Constant.SYS_SPK_PRESET_NUM;i++)
			{
				//------------------------------------------------------------------------------------
				//タイムスタンプ情報
				//------------------------------------------------------------------------------------
				writeOffset = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned64(spkInfo.PresetManager._spkTimeStamp[i] , writeBuffer , writeOffset);
				if(writeOffset == -1)
				{
					return false;
				}
			}
			return true;
		}

		//=================================================================================
		//スピーカ情報の書き込み（スタティックパラメータ情報）
		//=================================================================================
		private bool WritePresetStaticParam( System.IO.BinaryWriter wfile , SpkInformation spkInfo , byte[] writeBuffer , ref int writeOffset )
		{
			// Writes only an item count of 0: the 2-byte slot is reserved, no items follow, and
			// the zero is then stored there. ReadPresetStaticParam therefore reads no items from
			// files written here.
			if((wfile == null) || (spkInfo == null))
			{
				return false;
			}

			//------------------------------------------------------------------------------------
			//パラメータ項目数
			//------------------------------------------------------------------------------------
			int backPoint = writeOffset;
			// Reserves the 2-byte count slot.
			writeOffset += 2;//項目数分スキップ

			ushort parameterCount = 0;
			int result;

			// Stores the zero count into the reserved slot.
			result = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned16(parameterCount , writeBuffer , backPoint);
			if(result == -1)
			{
				return false;
			}
			return true;
		}
	
		//=================================================================================
		//スピーカ情報の書き込み（ダイナミックパラメータ情報）
		//=================================================================================
		private bool WritePresetDynamicParam( System.IO.BinaryWriter wfile , SpkInformation spkInfo , byte[] writeBuffer , ref int writeOffset )
		{
			// Writes one parameter list per preset configuration: a 2-byte count slot, then items
			// for mute, gain, four PF filters, eight EQ bands, compressor, two band compressors,
			// delay, steering gain, six steering EQ bands and, per steering channel from CHANNEL1
			// to CHANNEL8, delay, compressor and FIR. Each helper returns the new offset or -1.
			// The counter rises once per item and is written into the slot afterwards, so the
			// stored count equals the items written.
			if((wfile == null) || (spkInfo == null))
			{
				return false;
			}

			int result;
			foreach(SpkConfigure spkConfig in spkInfo.PresetManager.SpkConfig)
			{
				//------------------------------------------------------------------------------------
				//パラメータ項目数
				//------------------------------------------------------------------------------------
				int backPoint = writeOffset;
				// Reserves the count slot; it is filled once the items are known.
				writeOffset += 2;//項目数分スキップ
				ushort parameterCount = 0;

				//------------------------------------------------------------------------------------
				//Mute
				//------------------------------------------------------------------------------------
				if((writeOffset = ControlParameterFormatProcessor.ControlParameterFormatMute(spkConfig , writeBuffer , writeOffset , writeBuffer.Length)) == -1)
				{
					return false;
				}
				parameterCount++;
				//------------------------------------------------------------------------------------
				//Gain/Polarity
				//------------------------------------------------------------------------------------
				if((writeOffset = ControlParameterFormatProcessor.ControlParameterFormatGain(spkConfig , writeBuffer , writeOffset , writeBuffer.Length)) == -1)
				{
					return false;
				}
				parameterCount++;
				//------------------------------------------------------------------------------------
				//Pf1-4
				//------------------------------------------------------------------------------------
				for(int i = 0;i < 4;i++)
				{
					// PF filters are numbered 0 to 3 here; the reader maps each number back
					// through GetIndex.
					if((writeOffset = ControlParameterFormatProcessor.ControlParameterFormatPf(
					                                                                           spkConfig , (byte)i , writeBuffer , writeOffset , writeBuffer.Length)) == -1)
					{
						return false;
					}
					parameterCount++;
				}
				//------------------------------------------------------------------------------------
				//EQ1-8
				//------------------------------------------------------------------------------------
				for(int i = 0;i < 8;i++)
				{
					// EQ bands are numbered 0 to 7; the reader uses the number directly as an
					// index after its range check.
					if((writeOffset = ControlParameterFormatProcessor.ControlParameterFormatEQ(
					                                                                           spkConfig , (byte)i , writeBuffer , writeOffset , writeBuffer.Length)) == -1)
					{
						return false;
					}
					parameterCount++;
				}
				//------------------------------------------------------------------------------------
				//Comp
				//------------------------------------------------------------------------------------
				if((writeOffset = ControlParameterFormatProcessor.ControlParameterFormatComp(spkConfig , writeBuffer , writeOffset , writeBuffer.Length)) == -1)
				{
					return false;
				}
				parameterCount++;
				//------------------------------------------------------------------------------------
				//BandComp1,2
				//------------------------------------------------------------------------------------
				if((writeOffset = ControlParameterFormatProcessor.ControlParameterFormatBandComp(spkConfig , 0 , writeBuffer , writeOffset , writeBuffer.Length)) == -1)
				{
					return false;
				}
				parameterCount++;
				if((writeOffset = ControlParameterFormatProcessor.ControlParameterFormatBandComp(spkConfig , 1 , writeBuffer , writeOffset , writeBuffer.Length)) == -1)
				{
					return false;
				}
				parameterCount++;
				//------------------------------------------------------------------------------------
				//Delay
				//------------------------------------------------------------------------------------
				if((writeOffset = ControlParameterFormatProcessor.ControlParameterFormatDelay(spkConfig , writeBuffer , writeOffset , writeBuffer.Length)) == -1)
				{
					return false;
				}
				parameterCount++;
				//------------------------------------------------------------------------------------
				//Steering
				//------------------------------------------------------------------------------------
				//Gain
				if((writeOffset = ControlParameterFormatProcessor.ControlParameterFormatSteeringGain(spkConfig , writeBuffer , writeOffset , writeBuffer.Length)) == -1)
				{
					return false;
				}
				parameterCount++;
				//EQ1-6
				for(int i = 0;i < 6;i++)
				{
					if((writeOffset = ControlParameterFormatProcessor.ControlParameterFormatSteeringEQ(
					                                                                                    spkConfig , (byte)i , writeBuffer , writeOffset , writeBuffer.Length)) == -1)
					{
						return false;
					}
					parameterCount++;
				}
				//Delay
				for(int i = (int)EnumSteeringChannel.CHANNEL1;i <= (int)EnumSteeringChannel.CHANNEL8;i++)
				{
					// Steering channels run from CHANNEL1 to CHANNEL8 inclusive, for delay,
					// compressor and FIR alike.
					if((writeOffset = ControlParameterFormatProcessor.ControlParameterFormatSteeringDelay(
					                                                                                       spkConfig , (byte)i , writeBuffer , writeOffset , writeBuffer.Length)) == -1)
					{
						return false;
					}
					parameterCount++;
				}
				//Comp
				for(int i = (int)EnumSteeringChannel.CHANNEL1;i <= (int)EnumSteeringChannel.CHANNEL8;i++)
				{
					if((writeOffset = ControlParameterFormatProcessor.ControlParameterFormatSteeringComp(
					                                                                                      spkConfig , (byte)i , writeBuffer , writeOffset , writeBuffer.Length)) == -1)
					{
						return false;
					}
					parameterCount++;
				}
				//Filter
				for(int i = (int)EnumSteeringChannel.CHANNEL1;i <= (int)EnumSteeringChannel.CHANNEL8;i++)
				{
					if((writeOffset = ControlParameterFormatProcessor.ControlParameterFormatSteeringFilter(
					                                                                                       spkConfig , (byte)i , writeBuffer , writeOffset , writeBuffer.Length)) == -1)
					{
						return false;
					}
					parameterCount++;
				}

				//------------------------------------------------------------------------------------
				//パラメータ項目数
				//------------------------------------------------------------------------------------
				result = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned16(parameterCount , writeBuffer , backPoint);
				if(result == -1)
				{
					return false;
				}
			}
			return true;
		}

		//=================================================================================
		//スピーカ情報の書き込み（グループ連動情報）
		//=================================================================================
		private bool WritePresetGrouping( System.IO.BinaryWriter wfile , SpkInformation spkInfo , byte[] writeBuffer , ref int writeOffset )
		{
			// Packs _sync[0] to _sync[6] of each preset into one 8-byte word, _sync[0] in the
			// highest used byte and _sync[6] in the lowest, leaving the top byte zero. Example:
			// _sync = {1,0,0,0,0,0,2} packs to 0x0001000000000002, which ReadPresetGrouping
			// unpacks into the same array.
			if((wfile == null) || (spkInfo == null))
			{
				return false;
			}

			for(int i = 0;i < Constant.SYS_SPK_PRESET_NUM;i++)
			{
				ulong syncGroup = 0;
				for(int j = 0;j < 7;j++)
				{
					// Shifting before each OR leaves _sync[0] in bits 48–55 and _sync[6] in bits
					// 0–7 after seven steps.
					syncGroup = syncGroup << 8;
					// OR-ing a byte into a ulong widens it without sign extension.
					syncGroup = syncGroup | spkInfo.PresetManager.SpkConfig[i].SpkGroupSyncConfigure._sync[j];
				}
				//------------------------------------------------------------------------------------
				//同期配列
				//------------------------------------------------------------------------------------
				writeOffset = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned64(
				                                                                       syncGroup , writeBuffer , writeOffset);
				if(writeOffset == -1)
				{
					return false;
				}
			}
			return true;
		}

		//=================================================================================
		//スピーカ情報の書き込み（セキュリティ情報）
		//=================================================================================
		private bool WritePresetSecurity( System.IO.BinaryWriter wfile , SpkInformation spkInfo , byte[] writeBuffer , ref int writeOffset )
		{
			// Writes 2-byte security levels for every preset configuration and level slot, over
			// the same bounds ReadPresetSecurity uses.
			if((wfile == null) || (spkInfo == null))
			{
				return false;
			}

			for(int i = 0;i < spkInfo.PresetManager.SpkConfig.Length;i++)
			{
				for(int j = 0;j < spkInfo.SpkConfigure.SpkSecurityConfigure.SecurityLevel.Length;j++)
				{
					//------------------------------------------------------------------------------------
					//セキュリティレベル
					//------------------------------------------------------------------------------------
					ushort securityLevel = spkInfo.PresetManager.SpkConfig[i].SpkSecurityConfigure.SecurityLevel[j];
					writeOffset = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned16(securityLevel , writeBuffer , writeOffset);
					if(writeOffset == -1)
					{
						return false;
					}
				}
			}

			return true;
		}

		//------------------------------------------------------------------------------------------------
		//説明：グループ連動情報出力用バッファサイズ取得
		//------------------------------------------------------------------------------------------------
		private int GetWritePresetGroupingSize()
		{
			// Returns the fixed grouping size constant; the grouping data WritePresetGrouping
			// emits is 8 bytes per preset and is not sized from this.
			return ProjectParameterIOProcessor.PRJ_PARAMETER_PRESET_GROUPING_SIZE;
		}

		//=================================================================================
		//スタック情報の書き込み
		//=================================================================================
		private bool WriteStackInfo( System.IO.BinaryWriter wfile , ProjectParameter prjParameter , byte[] writeBuffer , ref int writeOffset )
		{
			// Appends the stack block under the stack list's lock: the ID counter, the stack
			// count, then one record per stack, each first copied into a reusable StackInformation
			// and formatted by WriteStackDetail, and finally the patched length.
			if((wfile == null) || (prjParameter == null))
			{
				return false;
			}

			lock(prjParameter.StackManager.ListStackInformation.SyncRoot)
			{
				// The count is captured under the lock, so the header count and the records
				// written agree.
				ushort stackCount = (ushort)prjParameter.StackManager.ListStackInformation.Count;

				//------------------------------------------------------------------------------------
				//ブロック識別ID
				//------------------------------------------------------------------------------------
				int backPoint = writeOffset;
				writeOffset = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned32(PRJ_PARAMETER_STACK_BLOCK_ID , writeBuffer , writeOffset);
				if(writeOffset == -1)
				{
					return false;
				}
				writeOffset = writeOffset + ProjectParameterIOProcessor.PRJ_PARAMETER_BLOCK_SIZE;

				//=================================================================================
				//スタック情報
				//=================================================================================
				writeOffset = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned16(prjParameter.StackManager._idCounter , writeBuffer , writeOffset);
				if(writeOffset == -1)
				{
					return false;
				}
				writeOffset = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned16(stackCount , writeBuffer , writeOffset);
				if(writeOffset == -1)
				{
					return false;
				}

				// One reusable object; Copy refreshes it from each list entry before formatting.
				StackInformation wStackInformation = new StackInformation();
				for(int i = 0;i < stackCount;i++)
				{
					wStackInformation.Copy(prjParameter.StackManager.ListStackInformation[i]);
					bool wStackInfoResult = WriteStackDetail(wfile , wStackInformation , writeBuffer , ref writeOffset);
					if(!wStackInfoResult)
					{
						return false;
					}
				}

				int blockSize = writeOffset - (backPoint + ProjectParameterIOProcessor.PRJ_PARAMETER_PARAM_SIZE) - ProjectParameterIOProcessor.PRJ_PARAMETER_BLOCK_SIZE;
				int result = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned32((uint)blockSize , writeBuffer , backPoint + ProjectParameterIOProcessor.PRJ_PARAMETER_BLOCK_ID_SIZE);
				if(result == -1)
				{
					return false;
				}
			}
			return true;
		}

		//=================================================================================
		//スタック情報の書き込み（スタック詳細情報）
		//=================================================================================
		private bool WriteStackDetail( System.IO.BinaryWriter wfile , StackInformation stackInfo , byte[] writeBuffer , ref int writeOffset )
		{
			// Writes one stack record: a 4-byte length filled in last, then base information, 100
			// system preset entries, the sync word, static routing, dynamic routing and steering
			// environment, in ReadStackDetail's order. The length counts the bytes after itself;
			// ReadStackDetail reads it but does not use it.
			if((wfile == null) || (stackInfo == null))
			{
				return false;
			}

			//------------------------------------------------------------------------------------
			//ブロック長
			//------------------------------------------------------------------------------------
			int backPoint = writeOffset;
			// Reserves the record's length prefix.
			writeOffset = writeOffset + ProjectParameterIOProcessor.PRJ_PARAMETER_BLOCK_SIZE;

			//▲▲-----------------------------------------------------------------------------------
			//▲▲　スタック基本情報
			//▲▲-----------------------------------------------------------------------------------
			bool baseInfoResult = WriteStackBaseInfo(ref writeOffset , writeBuffer , stackInfo);
			if(baseInfoResult == false)
			{
				return false;
			}

			baseInfoResult = WriteStackSystemPresetInfo(ref writeOffset , writeBuffer , stackInfo);
			if(baseInfoResult == false)
			{
				return false;
			}

			//▲▲-----------------------------------------------------------------------------------
			//▲▲　同期スタック情報
			//▲▲-----------------------------------------------------------------------------------
			baseInfoResult = WriteStackSyncInfo(ref writeOffset , writeBuffer , stackInfo);
			if(baseInfoResult == false)
			{
				return false;
			}
			
			//------------------------------------------------------------------------------------
			//出力定義情報（スタティックパラメータ）
			//------------------------------------------------------------------------------------
			bool staticResult = WriteStackPresetStaticParam(wfile , stackInfo , writeBuffer , ref writeOffset);
			if(staticResult == false)
			{
				return false;
			}

			//------------------------------------------------------------------------------------
			//出力定義情報（ダイナミックパラメータ）
			//------------------------------------------------------------------------------------
			bool dynamicResult = WriteStackPresetDynamicParam(wfile , stackInfo , writeBuffer , ref writeOffset);
			if(dynamicResult == false)
			{
				return false;
			}

			//------------------------------------------------------------------------------------
			//出力定義情報（ステアリング疑似音源定位環境情報）
			//------------------------------------------------------------------------------------
			bool steeringResult = WriteStackSteeringEnvInfo(wfile , stackInfo , writeBuffer , ref writeOffset);
			if(steeringResult == false)
			{
				return false;
			}

			int dataSize = writeOffset - backPoint - ProjectParameterIOProcessor.PRJ_PARAMETER_BLOCK_SIZE;
			int result = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned32((uint)dataSize , writeBuffer , backPoint);
			if(result == -1)
			{
				return false;
			}
			return true;
		}

		//=================================================================================
		//スタック情報の書き込み（スタック基本情報）
		//=================================================================================
		private bool WriteStackBaseInfo( ref int writeOffset , byte[] writeBuffer , StackInformation stackInfo )
		{
			// Writes ID, group, current preset, the 98-byte name block, speaker count, all
			// SYS_STACK_SPK_MAX speaker slots whatever the count, then the master and source
			// speakers.
			if((writeOffset == 0) || (writeBuffer == null) || (stackInfo == null))
			{
				return false;
			}

			//------------------------------------------------------------------------------------
			//ＩＤ
			//------------------------------------------------------------------------------------
			writeOffset = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned16(stackInfo._id , writeBuffer , writeOffset);
			if(writeOffset == -1)
			{
				return false;
			}

			//------------------------------------------------------------------------------------
			//グループ
			//------------------------------------------------------------------------------------
			writeOffset = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned16(stackInfo._circle , writeBuffer , writeOffset);
			if(writeOffset == -1)
			{
				return false;
			}
			//------------------------------------------------------------------------------------
			//プリセット番号
			//------------------------------------------------------------------------------------
			writeOffset = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned16(stackInfo._currentPresetNo , writeBuffer , writeOffset);
			if(writeOffset == -1)
			{
				return false;
			}
			//------------------------------------------------------------------------------------
			//名称
			//------------------------------------------------------------------------------------
			writeOffset = ConvertControlFormatProcessor.FormattingStringBlock(ProjectParameterIOProcessor.PRJ_PARAMETER_STACK_NAME_MAX , stackInfo._name , writeBuffer , writeOffset);
			if(writeOffset == -1)
			{
				return false;
			}
			//------------------------------------------------------------------------------------
			//スピーカ数
			//------------------------------------------------------------------------------------
			writeOffset = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned16(stackInfo._speakerCnt , writeBuffer , writeOffset);
			if(writeOffset == -1)
			{
				return false;
			}
			//------------------------------------------------------------------------------------
			//スピーカ番号配列
			//------------------------------------------------------------------------------------
			for(int i = 0;i < Constant.SYS_STACK_SPK_MAX;i++)
			{
				writeOffset = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned16(stackInfo._speaker[i] , writeBuffer , writeOffset);
				if(writeOffset == -1)
				{
					return false;
				}
			}

			//------------------------------------------------------------------------------------
			//マスタスピーカ
			//------------------------------------------------------------------------------------
			writeOffset = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned16(stackInfo._masterSpeaker , writeBuffer , writeOffset);
			if(writeOffset == -1)
			{
				return false;
			}
			//------------------------------------------------------------------------------------
			//ソーススピーカ
			//------------------------------------------------------------------------------------
			writeOffset = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned16(stackInfo._sourceSpeaker , writeBuffer , writeOffset);
			if(writeOffset == -1)
			{
				return false;
			}
			
			return true;
		}

		//=================================================================================
		//スタック情報の書き込み（システムプリセット情報）
		//=================================================================================
		private bool WriteStackSystemPresetInfo( ref int writeOffset , byte[] writeBuffer , StackInformation stackInfo )
		{
			// Writes exactly 100 two-byte preset entries; the literal must match
			// ReadStackSystemPresetInfo.
			if((writeOffset == 0) || (writeBuffer == null) || (stackInfo == null))
			{
				return false;
			}

			for(int i = 0;i < 100;i++)
			{
				//------------------------------------------------------------------------------------
				//システムプリセット配列
				//------------------------------------------------------------------------------------
				writeOffset = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned16(stackInfo.SystemPresetInformation._preset[i] , writeBuffer , writeOffset);
				if(writeOffset == -1)
				{
					return false;
				}
			}
			return true;
		}

		//=================================================================================
		//スタック情報の書き込み（同期スタック情報）
		//=================================================================================
		private bool WriteStackSyncInfo( ref int writeOffset , byte[] writeBuffer , StackInformation stackInfo )
		{
			// Packs _sync[0] to _sync[6] as bytes of 1 or 0 into one 8-byte word, _sync[0] highest
			// and _sync[6] lowest, top byte zero. Example: only _sync[1] and _sync[6] true gives
			// 0x0000010000000001.
			if((writeOffset == 0) || (writeBuffer == null) || (stackInfo == null))
			{
				return false;
			}

			ulong syncStackData = 0;
			byte syncStack = 0;
			for(int i = 0;i < 7;i++)
			{
				// Shifts before the OR, as in WritePresetGrouping.
				syncStackData = syncStackData << 8;
				syncStack = 0;
				if(stackInfo.StackSyncInformation._sync[i] == true)
				{
					syncStack = PRJ_PARAMETER_SYNC_INFO_ENABLE;
				}
				syncStackData = syncStackData | syncStack;
			}

			//------------------------------------------------------------------------------------
			//同期設定
			//------------------------------------------------------------------------------------
			writeOffset = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned64(syncStackData , writeBuffer , writeOffset);
			if(writeOffset == -1)
			{
				return false;
			}
			return true;
		}

		//=================================================================================
		//スタック情報の書き込み（スタティックパラメータ情報）
		//=================================================================================
		private bool WriteStackPresetStaticParam( System.IO.BinaryWriter wfile , StackInformation stackInfo , byte[] writeBuffer , ref int writeOffset )
		{
			// Writes the routing static timestamp, a count slot, then SYS_COBRA_INPUT_NUM input
			// selectors (channels numbered from 1), the output selector, and bundles for RxA, RxB,
			// RxC, RxD and Tx. The count, SYS_COBRA_INPUT_NUM + 6, is patched into the slot at the
			// end.
			if((wfile == null) || (stackInfo == null))
			{
				return false;
			}

			writeOffset = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned64(stackInfo.RoutingManager.RoutingPresetManager.RoutingStaticConfigure.TimeStamp , writeBuffer , writeOffset);
			if(writeOffset == -1)
			{
				return false;
			}

			//------------------------------------------------------------------------------------
			//パラメータ項目数
			//------------------------------------------------------------------------------------
			int backPoint = writeOffset;
			// The count slot sits after the timestamp, so backPoint is taken only once the
			// timestamp has been written.
			writeOffset += 2;//項目数分スキップ
			ushort parameterCount = 0;

			//------------------------------------------------------------------------------------
			//Cobra-Net 入力
			//------------------------------------------------------------------------------------
			for(int i = 1;i < Constant.SYS_COBRA_INPUT_NUM + 1;i++)
			{
				// Input channels are numbered 1 to SYS_COBRA_INPUT_NUM.
				if((writeOffset = ControlParameterFormatProcessor.ControlParameterFormatStaticCobraInputSelector(stackInfo.RoutingManager.RoutingPresetManager.RoutingStaticConfigure , (byte)i , writeBuffer , writeOffset , writeBuffer.Length)) == -1)
				{
					return false;
				}
				parameterCount++;
			}

			//------------------------------------------------------------------------------------
			//Cobra-Net 出力
			//------------------------------------------------------------------------------------
			if((writeOffset = ControlParameterFormatProcessor.ControlParameterFormatStaticCobraOutputSelector(stackInfo.RoutingManager.RoutingPresetManager.RoutingStaticConfigure , writeBuffer , writeOffset , writeBuffer.Length)) == -1)
			{
				return false;
			}
			parameterCount++;

			//------------------------------------------------------------------------------------
			//Cobra-Net バンドル
			//------------------------------------------------------------------------------------
			if((writeOffset = ControlParameterFormatProcessor.ControlParameterFormatStaticCobraBundle(
			                                                                                           stackInfo.RoutingManager.RoutingPresetManager.RoutingStaticConfigure , (byte)Enums.CobraPhysicalENUM.RxA , 
			                                                                                           writeBuffer , writeOffset , writeBuffer.Length)) == -1)
			{
				return false;
			}
			parameterCount++;

			//------------------------------------------------------------------------------------
			//Cobra-Net バンドル
			//------------------------------------------------------------------------------------
			if((writeOffset = ControlParameterFormatProcessor.ControlParameterFormatStaticCobraBundle(
			                                                                                           stackInfo.RoutingManager.RoutingPresetManager.RoutingStaticConfigure , (byte)Enums.CobraPhysicalENUM.RxB , 
			                                                                                           writeBuffer , writeOffset , writeBuffer.Length)) == -1)
			{
				return false;
			}
			parameterCount++;

			//------------------------------------------------------------------------------------
			//Cobra-Net バンドル
			//------------------------------------------------------------------------------------
			if((writeOffset = ControlParameterFormatProcessor.ControlParameterFormatStaticCobraBundle(
			                                                                                           stackInfo.RoutingManager.RoutingPresetManager.RoutingStaticConfigure , (byte)Enums.CobraPhysicalENUM.RxC , 
			                                                                                           writeBuffer , writeOffset , writeBuffer.Length)) == -1)
			{
				return false;
			}
			parameterCount++;

			//------------------------------------------------------------------------------------
			//Cobra-Net バンドル
			//------------------------------------------------------------------------------------
			if((writeOffset = ControlParameterFormatProcessor.ControlParameterFormatStaticCobraBundle(
			                                                                                           stackInfo.RoutingManager.RoutingPresetManager.RoutingStaticConfigure , (byte)Enums.CobraPhysicalENUM.RxD , 
			                                                                                           writeBuffer , writeOffset , writeBuffer.Length)) == -1)
			{
				return false;
			}
			parameterCount++;

			//------------------------------------------------------------------------------------
			//Cobra-Net バンドル
			//------------------------------------------------------------------------------------
			if((writeOffset = ControlParameterFormatProcessor.ControlParameterFormatStaticCobraBundle(
			                                                                                           stackInfo.RoutingManager.RoutingPresetManager.RoutingStaticConfigure , (byte)Enums.CobraPhysicalENUM.Tx , 
			                                                                                           writeBuffer , writeOffset , writeBuffer.Length)) == -1)
			{
				return false;
			}
			parameterCount++;

			//------------------------------------------------------------------------------------
			//パラメータ項目数
			//------------------------------------------------------------------------------------
			int result = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned16(parameterCount , writeBuffer , backPoint);
			if(result == -1)
			{
				return false;
			}
			return true;
		}

		//=================================================================================
		//スタック情報の書き込み（ダイナミックパラメータ情報）
		//=================================================================================
		private bool WriteStackPresetDynamicParam( System.IO.BinaryWriter wfile , StackInformation stackInfo , byte[] writeBuffer , ref int writeOffset )
		{
			// Writes one section per routing configuration: a mode byte (ADVANCED or NORMAL), a
			// reserved zero, a 2-byte count slot and the items: auto-mixer, gate, ducker and input
			// fader per mixer channel (numbered from 1), output faders for groups 1 and 2, matrix
			// cells for each mixer channel and output from OUT_CH1 up to SYS_MIXER_OUTPUT_NUM, the
			// input selector, the Cobra inputs, the Cobra output and five bundles.
			if((wfile == null) || (writeOffset < 0) || (writeBuffer == null) || (stackInfo == null))
			{
				return false;
			}

			for(int i = 0;i < stackInfo.RoutingManager.RoutingPresetManager.RoutingConfigure.Length;i++)
			{
				RoutingConfigure routingInfo = stackInfo.RoutingManager.RoutingPresetManager.RoutingConfigure[i];

				// backPoint marks the section start; the count slot lies two bytes later, after
				// the mode and reserved bytes, which is where the count is stored at the end.
				int backPoint = writeOffset;
				if(routingInfo.IsAdvancedMode == true)
				{
					//------------------------------------------------------------------------------------
					//拡張モード
					//------------------------------------------------------------------------------------
					writeBuffer[writeOffset++] = (byte)EnumAdvancedMode.ADVANCED;
				}
				else
				{
					//------------------------------------------------------------------------------------
					//拡張モード
					//------------------------------------------------------------------------------------
					writeBuffer[writeOffset++] = (byte)EnumAdvancedMode.NORMAL;
				}
				//------------------------------------------------------------------------------------
				//KEEP
				//------------------------------------------------------------------------------------
				writeBuffer[writeOffset++] = 0;
				//------------------------------------------------------------------------------------
				//パラメータ項目数
				//------------------------------------------------------------------------------------
				writeOffset += 2;//項目数分スキップ
				ushort parameterCount = 0;

				//------------------------------------------------------------------------------------
				//AutoMixer
				//------------------------------------------------------------------------------------
				for(int j = 1;j < Constant.SYS_MIXER_CH_NUM + 1;j++)
				{
					// Mixer channels are numbered from 1 to SYS_MIXER_CH_NUM.
					if((writeOffset = ControlParameterFormatProcessor.ControlParameterFormatAutoMixer(
					                                                                                  routingInfo.RouteMixerConfigure , (byte)j , writeBuffer , writeOffset , writeBuffer.Length)) == -1)
					{
						return false;
					}
					parameterCount++;
				}

				//------------------------------------------------------------------------------------
				//Gate
				//------------------------------------------------------------------------------------
				for(int j = 1;j < Constant.SYS_MIXER_CH_NUM + 1;j++)
				{
					if((writeOffset = ControlParameterFormatProcessor.ControlParameterFormatGate(
					                                                                             routingInfo.RouteMixerConfigure , (byte)j , writeBuffer , writeOffset , writeBuffer.Length)) == -1)
					{
						return false;
					}
					parameterCount++;
				}

				//------------------------------------------------------------------------------------
				//Ducker
				//------------------------------------------------------------------------------------
				for(int j = 1;j < Constant.SYS_MIXER_CH_NUM + 1;j++)
				{
					if((writeOffset = ControlParameterFormatProcessor.ControlParameterFormatDucker(
					                                                                               routingInfo.RouteMixerConfigure , (byte)j , writeBuffer , writeOffset , writeBuffer.Length)) == -1)
					{
						return false;
					}
					parameterCount++;
				}

				//------------------------------------------------------------------------------------
				//Fader
				//------------------------------------------------------------------------------------
				for(int j = 1;j < Constant.SYS_MIXER_CH_NUM + 1;j++)
				{
					if((writeOffset = ControlParameterFormatProcessor.ControlParameterFormatFader(
					                                                                              routingInfo.RouteMixerConfigure , 
					                                                                              (byte)Enums.RouteChannelAreaENUM.MatrixInput , (byte)j , writeBuffer , writeOffset , writeBuffer.Length)) == -1)
					{
						return false;
					}
					parameterCount++;
				}

				//------------------------------------------------------------------------------------
				//Grouping
				//------------------------------------------------------------------------------------
				for(int j = 1;j < 3;j++)
				{
					// Output faders use the MatrixOutput area with groups 1 and 2;
					// ReadStackPresetDynamicParam handles them in its IN_FADER case.
					if((writeOffset = ControlParameterFormatProcessor.ControlParameterFormatFader(
					                                                                              routingInfo.RouteMixerConfigure , 
					                                                                              (byte)Enums.RouteChannelAreaENUM.MatrixOutput , (byte)j , writeBuffer , writeOffset , writeBuffer.Length)) == -1)
					{
						return false;
					}
					parameterCount++;
				}

				//------------------------------------------------------------------------------------
				//Matrix
				//------------------------------------------------------------------------------------
				for(int j = 1;j < Constant.SYS_MIXER_CH_NUM + 1;j++)
				{
					for(int k = (int)EnumMatrixToChannel.OUT_CH1;k < Constant.SYS_MIXER_OUTPUT_NUM + 1;k++)
					{
						// One item per input channel and output pair, SYS_MIXER_CH_NUM times the
						// number of outputs in all.
						if((writeOffset = ControlParameterFormatProcessor.ControlParameterFormatMatrix(routingInfo.RouteMixerConfigure , (byte)j , (byte)k , writeBuffer , writeOffset , writeBuffer.Length)) == -1)
						{
							return false;
						}
						parameterCount++;
					}
				}

				//------------------------------------------------------------------------------------
				//入力選択
				//------------------------------------------------------------------------------------
				if((writeOffset = ControlParameterFormatProcessor.ControlParameterFormatProcessorInputSelector(routingInfo , writeBuffer , writeOffset , writeBuffer.Length)) == -1)
				{
					return false;
				}
				parameterCount++;

				//------------------------------------------------------------------------------------
				//Cobraネット入力選択
				//------------------------------------------------------------------------------------
				for(int j = 1;j < Constant.SYS_COBRA_INPUT_NUM + 1;j++)
				{
					if((writeOffset = ControlParameterFormatProcessor.ControlParameterFormatCobraInputSelector(routingInfo , (byte)j , writeBuffer , writeOffset , writeBuffer.Length)) == -1)
					{
						return false;
					}
					parameterCount++;
				}

				//------------------------------------------------------------------------------------
				//Cobraネット出力
				//------------------------------------------------------------------------------------
				if((writeOffset = ControlParameterFormatProcessor.ControlParameterFormatCobraOutputSelector(routingInfo , writeBuffer , writeOffset , writeBuffer.Length)) == -1)
				{
					return false;
				}
				parameterCount++;

				//------------------------------------------------------------------------------------
				//Cobraネットバンドル
				//------------------------------------------------------------------------------------
				if((writeOffset = ControlParameterFormatProcessor.ControlParameterFormatCobraBundle(routingInfo , (byte)Enums.CobraPhysicalENUM.RxA , writeBuffer , writeOffset , writeBuffer.Length)) == -1)
				{
					return false;
				}
				parameterCount++;

				//------------------------------------------------------------------------------------
				//Cobraネットバンドル
				//------------------------------------------------------------------------------------
				if((writeOffset = ControlParameterFormatProcessor.ControlParameterFormatCobraBundle(routingInfo , (byte)Enums.CobraPhysicalENUM.RxB , writeBuffer , writeOffset , writeBuffer.Length)) == -1)
				{
					return false;
				}
				parameterCount++;

				//------------------------------------------------------------------------------------
				//Cobraネットバンドル
				//------------------------------------------------------------------------------------
				if((writeOffset = ControlParameterFormatProcessor.ControlParameterFormatCobraBundle(routingInfo , (byte)Enums.CobraPhysicalENUM.RxC , writeBuffer , writeOffset , writeBuffer.Length)) == -1)
				{
					return false;
				}
				parameterCount++;

				//------------------------------------------------------------------------------------
				//Cobraネットバンドル
				//------------------------------------------------------------------------------------
				if((writeOffset = ControlParameterFormatProcessor.ControlParameterFormatCobraBundle(routingInfo , (byte)Enums.CobraPhysicalENUM.RxD , writeBuffer , writeOffset , writeBuffer.Length)) == -1)
				{
					return false;
				}
				parameterCount++;

				//------------------------------------------------------------------------------------
				//Cobraネットバンドル
				//------------------------------------------------------------------------------------
				if((writeOffset = ControlParameterFormatProcessor.ControlParameterFormatCobraBundle(routingInfo , (byte)Enums.CobraPhysicalENUM.Tx , writeBuffer , writeOffset , writeBuffer.Length)) == -1)
				{
					return false;
				}
				parameterCount++;

				//------------------------------------------------------------------------------------
				//パラメータ項目数
				//------------------------------------------------------------------------------------
				int result = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned16(parameterCount , writeBuffer , backPoint + 2);
				if(result == -1)
				{
					return false;
				}
			}
			return true;
		}

		//=================================================================================
		//スタック情報の書き込み（ステアリング疑似音源定位環境情報）
		//=================================================================================
		private bool WriteStackSteeringEnvInfo( System.IO.BinaryWriter wfile , StackInformation stackInfo , byte[] writeBuffer , ref int writeOffset )
		{
			// Writes 156 bytes per preset in the layout ReadStackSteeringEnvInfo parses: space
			// width, base point and a reserved zero, stack x, y and angle, two audience entries,
			// the steering mode (Multi or Single), the simulation mode (Auto or Manual) and two
			// beam entries that each start with the use flag and a reserved zero.
			if((wfile == null) || (stackInfo == null))
			{
				return false;
			}

			for(int i = 0;i < Constant.SYS_SPK_PRESET_NUM;i++)
			{
				// The environment for this preset; its Space width, Stack and Audience entries
				// supply the values written below.
				SteeringEnvParameter steeringParam = stackInfo.SteeringSimulationManager.SteeringSimulationInfo[i].EnvInformation;

				//------------------------------------------------------------------------------------
				//姿勢情報
				//------------------------------------------------------------------------------------
				writeOffset = HostNetByteOrderProcessor.GetNetByteOrderBytesSigned64(steeringParam.Space._width , writeBuffer , writeOffset);
				if(writeOffset == -1)
				{
					return false;
				}

				//------------------------------------------------------------------------------------
				//基点
				//------------------------------------------------------------------------------------
				writeBuffer[writeOffset++] = steeringParam.Stack.base_point;
				//------------------------------------------------------------------------------------
				//KEEP
				//------------------------------------------------------------------------------------
				writeBuffer[writeOffset++] = 0;

				//------------------------------------------------------------------------------------
				//スタック座標
				//------------------------------------------------------------------------------------
				writeOffset = HostNetByteOrderProcessor.GetNetByteOrderBytesSigned64(steeringParam.Stack.x_pos , writeBuffer , writeOffset);
				if(writeOffset == -1)
				{
					return false;
				}
				writeOffset = HostNetByteOrderProcessor.GetNetByteOrderBytesSigned64(steeringParam.Stack.y_pos , writeBuffer , writeOffset);
				if(writeOffset == -1)
				{
					return false;
				}

				//------------------------------------------------------------------------------------
				//スタック向き
				//------------------------------------------------------------------------------------
				writeOffset = HostNetByteOrderProcessor.GetNetByteOrderBytesSigned64(steeringParam.Stack.angle , writeBuffer , writeOffset);
				if(writeOffset == -1)
				{
					return false;
				}

				//------------------------------------------------------------------------------------
				//聴取者情報
				//------------------------------------------------------------------------------------
				for(int j = 0;j < 2;j++)
				{
					//------------------------------------------------------------------------------------
					//使用フラグ
					//------------------------------------------------------------------------------------
					writeBuffer[writeOffset++] = steeringParam.Audience[j]._use;
					//------------------------------------------------------------------------------------
					//KEEP
					//------------------------------------------------------------------------------------
					writeBuffer[writeOffset++] = 0;

					//------------------------------------------------------------------------------------
					//座標
					//------------------------------------------------------------------------------------
					writeOffset = HostNetByteOrderProcessor.GetNetByteOrderBytesSigned64(steeringParam.Audience[j].x_pos , writeBuffer , writeOffset);
					if(writeOffset == -1)
					{
						return false;
					}
					writeOffset = HostNetByteOrderProcessor.GetNetByteOrderBytesSigned64(steeringParam.Audience[j].y_pos , writeBuffer , writeOffset);
					if(writeOffset == -1)
					{
						return false;
					}

					//------------------------------------------------------------------------------------
					//向き
					//------------------------------------------------------------------------------------
					writeOffset = HostNetByteOrderProcessor.GetNetByteOrderBytesSigned64(steeringParam.Audience[j].x_vec , writeBuffer , writeOffset);
					if(writeOffset == -1)
					{
						return false;
					}
					writeOffset = HostNetByteOrderProcessor.GetNetByteOrderBytesSigned64(steeringParam.Audience[j].y_vec , writeBuffer , writeOffset);
					if(writeOffset == -1)
					{
						return false;
					}
				}
				//------------------------------------------------------------------------------------
				//ステアリングモード
				//------------------------------------------------------------------------------------
				if(stackInfo.SteeringSimulationManager.SteeringSimulationInfo[i].IsMultiSteering == true)
				{
					// Multi or Single; the reader tests only for Multi.
					writeBuffer[writeOffset++] = (byte)(AppParameterSection.SteeringSimulation.SteeringMode.Multi);
				}
				else
				{
					writeBuffer[writeOffset++] = (byte)(AppParameterSection.SteeringSimulation.SteeringMode.Single);
				}

				//------------------------------------------------------------------------------------
				//自動シミュレーション
				//------------------------------------------------------------------------------------
				if(stackInfo.SteeringSimulationManager.SteeringSimulationInfo[i].IsAutoSimulation == true)
				{
					writeBuffer[writeOffset++] = (byte)(AppParameterSection.SteeringSimulation.SteeringMode.Auto);
				}
				else
				{
					writeBuffer[writeOffset++] = (byte)(AppParameterSection.SteeringSimulation.SteeringMode.Manual);
				}

				// Each beam entry starts with the use flag and a reserved zero, 2 bytes that
				// ReadStackSteeringEnvInfo steps over.
				for(int j = 0;j < 2;j++)
				{
					//------------------------------------------------------------------------------------
					//音源定位環境シミュレーション
					//------------------------------------------------------------------------------------
					writeBuffer[writeOffset++] = stackInfo.SteeringSimulationManager.SteeringSimulationInfo[i].BeamSteeringInfo[j]._use;
					//------------------------------------------------------------------------------------
					//KEEP
					//------------------------------------------------------------------------------------
					writeBuffer[writeOffset++] = 0;

					//------------------------------------------------------------------------------------
					//疑似音源定位情報
					//------------------------------------------------------------------------------------
					writeOffset = HostNetByteOrderProcessor.GetNetByteOrderBytesSigned64(stackInfo.SteeringSimulationManager.SteeringSimulationInfo[i].BeamSteeringInfo[j]._angle , writeBuffer , writeOffset);
					if(writeOffset == -1)
					{
						return false;
					}

					//------------------------------------------------------------------------------------
					//疑似音源定位情報
					//------------------------------------------------------------------------------------
					writeOffset = HostNetByteOrderProcessor.GetNetByteOrderBytesSigned64(stackInfo.SteeringSimulationManager.SteeringSimulationInfo[i].BeamSteeringInfo[j]._band , writeBuffer , writeOffset);
					if(writeOffset == -1)
					{
						return false;
					}

					//------------------------------------------------------------------------------------
					//疑似音源定位情報
					//------------------------------------------------------------------------------------
					writeOffset = HostNetByteOrderProcessor.GetNetByteOrderBytesSigned64(stackInfo.SteeringSimulationManager.SteeringSimulationInfo[i].BeamSteeringInfo[j]._validDistance , writeBuffer , writeOffset);
					if(writeOffset == -1)
					{
						return false;
					}
				}
			}
			return true;
		}

		//=================================================================================
		//スタック連動情報の書き込み
		//=================================================================================
		private bool WriteStackLink( System.IO.BinaryWriter wfile , ProjectParameter prjParameter , byte[] writeBuffer , ref int writeOffset )
		{
			// Appends the stack-link block under the group list's lock: the ID counter, the group
			// count and, when groups exist, their records through WriteStackLinkDetail, then
			// patches the block length. An empty group list gives a 4-byte payload.
			if((wfile == null) || (prjParameter == null))
			{
				return false;
			}

			lock(prjParameter.CircleManager.ListCircleInformation.SyncRoot)
			{
				// The count is captured under the lock, so the header count and the records
				// written agree.
				ushort circleCount = (ushort)prjParameter.CircleManager.ListCircleInformation.Count;

				//------------------------------------------------------------------------------------
				//ブロック識別ID
				//------------------------------------------------------------------------------------
				int backPoint = writeOffset;
				writeOffset = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned32(PRJ_PARAMETER_STACK_LINK_BLOCK_ID , writeBuffer , writeOffset);
				if(writeOffset == -1)
				{
					return false;
				}
				writeOffset = writeOffset + ProjectParameterIOProcessor.PRJ_PARAMETER_BLOCK_SIZE;

				//=================================================================================
				//グループ情報
				//=================================================================================
				writeOffset = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned16(prjParameter.CircleManager._idCounter , writeBuffer , writeOffset);
				if(writeOffset == -1)
				{
					return false;
				}
				writeOffset = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned16(circleCount , writeBuffer , writeOffset);
				if(writeOffset == -1)
				{
					return false;
				}

				// With no groups only the 4-byte header payload is written.
				if(prjParameter.CircleManager.ListCircleInformation.Count != 0)
				{
					if(!WriteStackLinkDetail(wfile , prjParameter , writeBuffer , ref writeOffset))
					{
						return false;
					}
				}

				int blockSize = writeOffset - (backPoint + ProjectParameterIOProcessor.PRJ_PARAMETER_PARAM_SIZE) - ProjectParameterIOProcessor.PRJ_PARAMETER_BLOCK_SIZE;
				int result = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned32((uint)blockSize , writeBuffer , backPoint + ProjectParameterIOProcessor.PRJ_PARAMETER_BLOCK_ID_SIZE);
				if(result == -1)
				{
					return false;
				}
			}
			return true;
		}

		//=================================================================================
		//スタック連動情報の書き込み（詳細情報）
		//=================================================================================
		private bool WriteStackLinkDetail( System.IO.BinaryWriter wfile , ProjectParameter prjParameter , byte[] writeBuffer , ref int writeOffset )
		{
			// Writes each group: a 4-byte length slot, ID, 98-byte name, stack count, all
			// SYS_STACK_MAX stack slots, then each preset as a number byte, a reserved zero and a
			// 98-byte name. ReadStackLink reads as many presets as a freshly defaulted group
			// holds, so the preset list written here must have that length for the records to stay
			// aligned.
			if((wfile == null) || (prjParameter == null))
			{
				return false;
			}

			//------------------------------------------------------------------------------------
			//ブロック長
			//------------------------------------------------------------------------------------
			int backPoint = writeOffset;

			// Each group starts with a 4-byte length slot that ReadStackLink reads and steps over.
			for(int i = 0;i < prjParameter.CircleManager.ListCircleInformation.Count;i++)
			{
				//------------------------------------------------------------------------------------
				//ブロック長
				//------------------------------------------------------------------------------------
				writeOffset = writeOffset + ProjectParameterIOProcessor.PRJ_PARAMETER_BLOCK_SIZE;
				//------------------------------------------------------------------------------------
				//ＩＤ
				//------------------------------------------------------------------------------------
				writeOffset = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned16(prjParameter.CircleManager.ListCircleInformation[i]._id , writeBuffer , writeOffset);
				if(writeOffset == -1)
				{
					return false;
				}
				//------------------------------------------------------------------------------------
				//名称
				//------------------------------------------------------------------------------------
				writeOffset = ConvertControlFormatProcessor.FormattingStringBlock(
				                                                                  ProjectParameterIOProcessor.PRJ_PARAMETER_STACK_LINK_NAME_MAX , 
				                                                                  prjParameter.CircleManager.ListCircleInformation[i]._name , writeBuffer , writeOffset);
				if(writeOffset == -1)
				{
					return false;
				}
				//------------------------------------------------------------------------------------
				//スタック数
				//------------------------------------------------------------------------------------
				writeOffset = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned16(prjParameter.CircleManager.ListCircleInformation[i]._stackCnt , writeBuffer , writeOffset);
				if(writeOffset == -1)
				{
					return false;
				}
				//------------------------------------------------------------------------------------
				//スタック番号配列
				//------------------------------------------------------------------------------------
				for(int j = 0;j < Constant.SYS_STACK_MAX;j++)
				{
					// All SYS_STACK_MAX slots are written whatever _stackCnt is, matching the
					// reader.
					writeOffset = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned16(prjParameter.CircleManager.ListCircleInformation[i]._stack[j] , writeBuffer , writeOffset);
					if(writeOffset == -1)
					{
						return false;
					}
				}

				CirclePresetManager linkSeriesInfo = prjParameter.CircleManager.ListCircleInformation[i].PresetManager;
				//------------------------------------------------------------------------------------
				//プリセット
				//------------------------------------------------------------------------------------
				
				for(int j = 0;j < linkSeriesInfo.ListCirclePresetInformation.Count;j++)
				{
					CirclePresetInformation linkPresetInfo = linkSeriesInfo.ListCirclePresetInformation[j];

					if((writeBuffer == null) || (writeOffset < 0))
					{
						return false;
					}
					//------------------------------------------------------------------------------------
					//プリセット番号
					//------------------------------------------------------------------------------------
					writeBuffer[writeOffset++] = (byte)linkPresetInfo.Number;
					//------------------------------------------------------------------------------------
					//予約
					//------------------------------------------------------------------------------------
					writeBuffer[writeOffset++] = 0;

					//------------------------------------------------------------------------------------
					//名称
					//------------------------------------------------------------------------------------
					writeOffset = ConvertControlFormatProcessor.FormattingStringBlock(
					                                                                  ProjectParameterIOProcessor.PRJ_PARAMETER_STACK_LINK_PRESET_NAME_MAX , linkPresetInfo.Name , writeBuffer , writeOffset);
					if(writeOffset == -1)
					{
						return false;
					}
				}
			}

			int dataSize = writeOffset - (backPoint + ProjectParameterIOProcessor.PRJ_PARAMETER_PARAM_SIZE) - ProjectParameterIOProcessor.PRJ_PARAMETER_BLOCK_SIZE;
			int result = HostNetByteOrderProcessor.GetNetByteOrderBytesUnsigned32((uint)dataSize , writeBuffer , backPoint);
			if(result == -1)
			{
				return false;
			}
			return true;
		}


		//*************************************************************************************************
		//機能：配列合計値取得
		//引数：(IN/--)ushort[]	size_buffer		サイズ配列
		//返値：合計値
		//*************************************************************************************************
		private int ArrayTotal( ushort[] size_buffer )
		{
			// Sums the values into an int; an empty array gives 0, and {3, 7, 2} gives 12. With
			// ushort values the sum cannot overflow for arrays of up to 32,768 elements.
			int result = 0;
			foreach(ushort size in size_buffer)
			{
				result += size;
			}
			return result;
		}

		private int ArrayMaximum( ushort[] size_buffer )
		{
			// Returns the largest value, or 0 for an empty array; {3, 7, 2} gives 7. Starting from
			// 0 cannot hide a larger value, because ushort values are never negative.
			int result = 0;
			foreach(ushort size in size_buffer)
			{
				if(result < size)
				{
					result = size;
				}
			}
			return result;
		}
	}
}
