/*
 * Holds the download and upload progress records with their read-only interfaces, the members that
 * TcpClientEve's connection logic shares, and the public request API. Every request builds a Frame
 * from three parts: a value, a scope and a parameter ID. The scope is Read for queries, Write for
 * changes, or Physical when asked. The frame is queued on the command link, so nothing is
 * returned. Replies come back as frames on the monitor link through onFrameCallback, or, during a
 * download, through update_download_configuration. Failures while building or queuing a frame are
 * written to the console and swallowed. QueryDownloadConfiguration arms the download record that
 * later monitor frames advance.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Threading;
using System.Collections.Generic;
using System.Data;

namespace syvelin.Eden
{
	public partial class TcpClientEve
	{
        /// <summary>
        /// A read-only view handed to the download callback. The object behind it keeps changing as
        /// frames arrive, so Clone takes a snapshot.
        /// </summary>
        public interface IDownloadConfiguration
        {
            /// <summary>
            /// Also true before any download has started, because it only reads the in-process
            /// flag.
            /// </summary>
            bool isEnd { get; }
            ulong serverBytes { get; }
            ulong receivedBytes { get; }
            float percentage { get; }
            EError error { get; }
            string errorInfo { get; }
            string clientFile { get; }
            string clientMd5File { get; }
            string serverMd5File { get; }
            IDownloadConfiguration Clone();
        }

        public interface IUploadConfiguration
        {
            bool isEnd { get; }
            int error { get; }
            string info { get; }
            ulong clientBytes { get; }
            ulong sentBytes { get; }
            float percentage { get; }
            string clientFile { get; }
            string clientMd5File { get; }
            string serverMd5File { get; }
            IUploadConfiguration Clone();
        }

        /// <summary>
        /// Its public fields are mutated directly; the interface exposes them read-only.
        /// </summary>
        public class UploadConfiguration : IUploadConfiguration
		{
			public bool     bInProcess;				
			public ulong    ulBlockSize;
			public ulong    ulOffset;
			public float    fPercentage;
            public int      iError;
            public string   strError;

			// Server configuration file
			public ulong    ulServerMaxDbBytes;

			// Client configuration file
			public ulong    ulFileSourceSize;	
			public string   strFileSource;	            

			// Configuration Server
			public string   strServerDbFile;
			public string   strClientMd5;
			public string   strServerMd5;

            public UploadConfiguration()
			{
				init();
			}
			public void init()
			{
				bInProcess = false;					
				// 524288 bytes is 512 KiB, the same as QueryUploadConfiguration's default block
				// size.
				ulBlockSize = 524288;
			    ulOffset = 0;
				fPercentage = 0;
                iError = 0;
                strError = "";
                 
				// Server configuration file
				ulServerMaxDbBytes = 0;
							
				// Client configuration file
				ulFileSourceSize = 0;	
				strFileSource = "";	            

				// Configuration Server
				strServerDbFile = "";
				strClientMd5 = "";
				strServerMd5 = "";
			}
            public bool isEnd { get { return bInProcess == false; } }
            public int error { get { return iError; } }
            public string info { get { return strError; } }
            public ulong clientBytes { get { return ulFileSourceSize; } }
            public ulong sentBytes { get { return ulOffset; } }
            public float percentage { get { return fPercentage;} }
            public string clientFile { get { return strFileSource; } }
            public string clientMd5File { get { return strClientMd5; } }
            public string serverMd5File { get { return strServerMd5; } }

            /// <summary>
            /// Copies field by field. Strings are immutable, so the copy does not change when the
            /// original does.
            /// </summary>
            public IUploadConfiguration Clone()
            {
                UploadConfiguration iCfg = new UploadConfiguration();

                iCfg.bInProcess = bInProcess;
                iCfg.ulBlockSize = ulBlockSize;
                iCfg.ulOffset = ulOffset;
                iCfg.fPercentage = fPercentage;
                iCfg.iError = iError;
                iCfg.strError = strError;
                    
                // Server configuration file
                iCfg.ulServerMaxDbBytes = ulServerMaxDbBytes;
			    
                // Client configuration file
                iCfg.ulFileSourceSize = ulFileSourceSize;
                iCfg.strFileSource = strFileSource;

                // Configuration Server
                iCfg.strServerDbFile = strServerDbFile;	
                iCfg.strClientMd5 = strClientMd5;	
                iCfg.strServerMd5 = strServerMd5;


                return iCfg;
            }
		}		

        /// <summary>
        /// The live record that update_download_configuration updates on each download frame.
        /// </summary>
        public class DownloadConfiguration : IDownloadConfiguration
		{
			/// <summary>
			/// Set by QueryDownloadConfiguration and cleared by the end frame or an error. While it
			/// is set, a second download request is refused.
			/// </summary>
			public bool bInProcess;						
			/// <summary>
			/// Total size announced by the ULong Donwload frame; it is the divisor for fPercentage.
			/// </summary>
			public ulong  ulServerDbBytes;	
			public ulong  ulReceivedBytes;	
			/// <summary>
			/// Progress as a fraction from 0 to 1, set to 1 on a successful end.
			/// </summary>
			public float fPercentage;
			public EError eError;
			public string strError;
			public string strClientDbFile;	
			public string strClientMd5;	
			public string strServerMd5;

            /// <summary>
            /// Per-frame flag: true when the last frame was consumed by the download, which keeps
            /// it away from onFrameCallback.
            /// </summary>
            public bool bInterpretFrame;

            public DownloadConfiguration()
			{
				Init();
			}
            /// <summary>
            /// Resets to the idle state with no error and empty paths and hashes.
            /// </summary>
            public void Init()
			{
				bInProcess = false;						
				ulServerDbBytes = 0;	
				ulReceivedBytes = 0;	
				fPercentage = 0;
				eError = syvelin.EError.NoError;
				strError = "";
				strClientDbFile = "";	
				strClientMd5 = "";	
				strServerMd5 = "";

                bInterpretFrame = false;
			}
            public bool isEnd {  get { return bInProcess == false; } }
            public ulong serverBytes { get { return ulServerDbBytes; } }
            public ulong receivedBytes { get { return ulReceivedBytes; } }
            public float percentage { get { return fPercentage; } } 
            public EError error { get { return eError; } }
            public string errorInfo { get { return strError; } }
            public string clientFile { get { return strClientDbFile; } }
            public string clientMd5File { get { return strClientMd5; } }
            public string serverMd5File { get { return strServerMd5; } }

            /// <summary>
            /// A snapshot safe to keep after the callback returns, since every field is a value or
            /// a string.
            /// </summary>
            public IDownloadConfiguration Clone()
            {
                DownloadConfiguration iCfg = new DownloadConfiguration();
                
                iCfg.bInProcess = bInProcess;						
			    iCfg.ulServerDbBytes = ulServerDbBytes;	
			    iCfg.ulReceivedBytes = ulReceivedBytes;	
			    iCfg.fPercentage = fPercentage;
			    iCfg.eError = eError;
			    iCfg.strError = strError;
			    iCfg.strClientDbFile = strClientDbFile;	
			    iCfg.strClientMd5 = strClientMd5;	
			    iCfg.strServerMd5 = strServerMd5;

                iCfg.bInterpretFrame = bInterpretFrame;

                return iCfg;
            }
		}		

	    // Members
	    TcpClient.EState m_state = TcpClient.EState.Closed;
	    TcpClient m_monitor;
	    TcpClient m_command;

	    /// <summary>
	    /// Null between Stop or _stop and the next Start or _start.
	    /// </summary>
	    DownloadConfiguration m_oDownloadConfiguration;
	    UploadConfiguration m_oUploadConfiguration;

        /// <summary>
        /// Null unless the constructor was asked to queue events.
        /// </summary>
        Queue<IEveEvent> m_queueEvents;

	    /// <summary>
	    /// Null whenever no keep-alive thread is running.
	    /// </summary>
	    Thread m_threadKeepAlive = null;

	    // Query events
	    public void        AddFrameToQueue( IFrame iFrame )				
	    { 
		    const string strName = "AddFrameToQueue";
		    try
		    { 
                // A plain pass-through to the command link, which is also the route for
                // SendParameterValueAsFrame.
                m_command.AddFrameToQueue( iFrame ); 
		    }
		    catch ( Exception e )
		    {
			    Console.WriteLine( e );  
		    }
	    }

	    /// <summary>
	    /// Maps a parameter type name to its value type by exact, case-sensitive match. For
	    /// example, "ParameterSlider" gives Float and "ParameterColor" gives UInt. Any other name,
	    /// including an empty string, gives UnKnown.
	    /// </summary>
	    public static EValue EveValueTypeToEdenValueType( string strEvetype )
	    {
		    if( strEvetype == "ParameterHDScene" || strEvetype == "ParameterVRScene" || strEvetype == "ParameterAlert" || strEvetype == "ParameterByte" || 
			    strEvetype == "ParameterSwitch" || strEvetype == "ParameterSwitchRelease" || strEvetype == "ParameterShutter" )
				    return EValue.UChar;
		    else if( strEvetype == "ParameterTuner" || strEvetype == "ParameterThermo" )
			    return EValue.Float;
	        else if( strEvetype == "ParameterSlider" )
			    return EValue.Float;
		    else if( strEvetype == "ParameterColor")
			    return EValue.UInt;
		    else if( strEvetype == "ParameterCamera" || strEvetype == "ParameterInfo" )
			    return EValue.CharString;
		    else if( strEvetype == "ParameterThermoChronoWeek" )
			    return EValue.BinaryData;

            return EValue.UnKnown;
	    }

	    /// <summary>
	    /// A Read of ParametersUID with a bool false value.
	    /// </summary>
	    public void        QueryParametersUID()						            { const string strName = "QueryParametersUID"; try { Frame oFrame = new Frame(); oFrame.SetAsBool( false ); oFrame.SetFrameScope( EProtocolDataFrameScope.Read  ); oFrame.SetParameterID( (uint)EEdenSystemParameters.ParametersUID ); m_command.AddFrameToQueue( oFrame ); } catch ( Exception e ) { Console.WriteLine( e );  }}
	    /// <summary>
	    /// Unlike its neighbours, the parameter ID here is the uid itself, and the uid is repeated
	    /// as the UInt value.
	    /// </summary>
	    public void        QueryParameterValue( uint uid )				            { const string strName = "QueryParameterValue"; try { Frame oFrame = new Frame(); oFrame.SetAsUInt( uid ); oFrame.SetFrameScope( EProtocolDataFrameScope.Read  ); oFrame.SetParameterID( uid ); m_command.AddFrameToQueue( oFrame ); } catch ( Exception e ) { Console.WriteLine( e );  }}
	    /// <summary>
	    /// The uid travels as the value and ParametersConfiguration selects the request; the next
	    /// three queries follow the same pattern.
	    /// </summary>
	    public void        QueryParameterConfiguration( uint uid )		            { const string strName = "QueryParameterConfiguration"; try { Frame oFrame = new Frame(); oFrame.SetAsUInt( uid ); oFrame.SetFrameScope( EProtocolDataFrameScope.Read ); oFrame.SetParameterID( (uint)EEdenSystemParameters.ParametersConfiguration  ); m_command.AddFrameToQueue( oFrame ); } catch ( Exception e ) { Console.WriteLine( e );  }}
        public void QueryParameterSettings(uint uid) { const string strName = "QueryParameterSettings"; try { Frame oFrame = new Frame(); oFrame.SetAsUInt(uid); oFrame.SetFrameScope(EProtocolDataFrameScope.Read); oFrame.SetParameterID((uint)EEdenSystemParameters.ParameterSettings); m_command.AddFrameToQueue(oFrame); } catch (Exception e) { Console.WriteLine(e); } }
	    public void        QueryParameterUIConfiguration( uint uid )			    { const string strName = "QueryParameterUIConfiguration"; try { Frame oFrame = new Frame(); oFrame.SetAsUInt( uid ); oFrame.SetFrameScope( EProtocolDataFrameScope.Read ); oFrame.SetParameterID( (uint)EEdenSystemParameters.ParameterUIConfiguration  ); m_command.AddFrameToQueue( oFrame ); } catch ( Exception e ) { Console.WriteLine( e ); }}
	    public void        QueryParameterCustomData( uint uid )					    { const string strName = "QueryParameterCustomData"; try { Frame oFrame = new Frame(); oFrame.SetAsUInt( uid ); oFrame.SetFrameScope( EProtocolDataFrameScope.Read ); oFrame.SetParameterID( (uint)EEdenSystemParameters.ParameterCustomData  ); m_command.AddFrameToQueue( oFrame ); } catch ( Exception e )  { Console.WriteLine( e );  }}



	    /// <summary>
	    /// An empty name asks for the UI of the user logged in on the command link.
	    /// </summary>
	    public void        QueryUserUI( string strUserName = "" )						{ const string strName = "QueryUserUI"; try { Frame oFrame = new Frame(); oFrame.SetAsString( strUserName == "" ? user : strUserName ); oFrame.SetFrameScope( EProtocolDataFrameScope.Read  ); oFrame.SetParameterID( (uint)EEdenSystemParameters.UserUi  ); m_command.AddFrameToQueue( oFrame ); } catch ( Exception e ) { Console.WriteLine( e );  }}
        /// <summary>
        /// The UI text is UTF-8 encoded and then Base64 encoded inside a JSON string with "key" and
        /// "base64" members. For example, "a" is sent as "YQ==".
        /// </summary>
        public void        QuerySendUserUI( string strUserName, string strXMLUI )   { const string strName = "QuerySendUserUI"; try { Frame oFrame = new Frame(); oFrame.SetAsString( "{\"key\":\"" + strUserName + "\",\"base64\":\"" + Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(strXMLUI)) + "\"}" ); oFrame.SetFrameScope( EProtocolDataFrameScope.Write); oFrame.SetParameterID((uint)EEdenSystemParameters.UserUi); m_command.AddFrameToQueue(oFrame); } catch (Exception e) { Console.WriteLine(e); }}
        
	    /// <summary>
	    /// A Read of DbMd5 with a UChar 0 value. QueryDownloadConfiguration also sends it, and its
	    /// Response frame is stored during a download.
	    /// </summary>
	    public void        QueryDbMd5( )										        { const string strName = "QueryDbMd5"; try { Frame oFrame = new Frame(); oFrame.SetAsUChar( 0 ); oFrame.SetFrameScope( EProtocolDataFrameScope.Read );	oFrame.SetParameterID( (uint)EEdenSystemParameters.DbMd5 ); m_command.AddFrameToQueue( oFrame ); } catch ( Exception e ) { Console.WriteLine( e );  }}
	    public void        QueryDbMaxSize( )									        { const string strName = "QueryDbMaxSize"; try { Frame oFrame = new Frame(); oFrame.SetAsUChar( 0 ); oFrame.SetFrameScope( EProtocolDataFrameScope.Read );	oFrame.SetParameterID( (uint)EEdenSystemParameters.DbMaxSize ); m_command.AddFrameToQueue( oFrame );  } catch ( Exception e )  { Console.WriteLine( e );  }}
	    public void        QueryClientLevel( )									        { const string strName = "QueryClientLevel"; try { Frame oFrame = new Frame(); oFrame.SetAsUChar( 0 ); oFrame.SetFrameScope( EProtocolDataFrameScope.Read );	oFrame.SetParameterID( (uint)EEdenSystemParameters.Level );	m_command.AddFrameToQueue( oFrame );  } catch ( Exception e )  { Console.WriteLine( e );  }}
	    
	    /// <summary>
	    /// The folder and file requests below send the path as a string; creates and deletes use
	    /// Write scope and QueryFileMd5 uses Read.
	    /// </summary>
	    public void        QueryFolderCreate( string strFolder )				{ const string strName = "QueryFolderCreate"; try { Frame oFrame = new Frame(); oFrame.SetAsString( strFolder ); oFrame.SetFrameScope( EProtocolDataFrameScope.Write ); oFrame.SetParameterID( (uint)EEdenSystemParameters.FolderCreate ); m_command.AddFrameToQueue( oFrame );  } catch ( Exception e )  { Console.WriteLine( e );  }}
	    public void        QueryFolderDelete( string strFolder )				{ const string strName = "QueryFolderDelete"; try { Frame oFrame = new Frame(); oFrame.SetAsString( strFolder ); oFrame.SetFrameScope( EProtocolDataFrameScope.Write ); oFrame.SetParameterID( (uint)EEdenSystemParameters.FolderDelete ); m_command.AddFrameToQueue( oFrame );  } catch ( Exception e )  { Console.WriteLine( e );  }}
	    public void        QueryFileCreate( string strFile )				    { const string strName = "QueryFileCreate"; try { Frame oFrame = new Frame(); oFrame.SetAsString( strFile ); oFrame.SetFrameScope( EProtocolDataFrameScope.Write ); oFrame.SetParameterID( (uint)EEdenSystemParameters.FileCreate ); m_command.AddFrameToQueue( oFrame );  } catch ( Exception e )  { Console.WriteLine( e );  }}
	    public void        QueryFileDelete( string strFile )				    { const string strName = "QueryFileDelete"; try { Frame oFrame = new Frame(); oFrame.SetAsString( strFile ); oFrame.SetFrameScope( EProtocolDataFrameScope.Write ); oFrame.SetParameterID( (uint)EEdenSystemParameters.FileDelete ); m_command.AddFrameToQueue( oFrame ); } catch ( Exception e )  { Console.WriteLine( e );  }}
	    public void        QueryFileMd5( string strFile )					    { const string strName = "QueryFileMd5"; try { Frame oFrame = new Frame(); oFrame.SetAsString( strFile ); oFrame.SetFrameScope( EProtocolDataFrameScope.Read ); oFrame.SetParameterID( (uint)EEdenSystemParameters.FileMd5 ); m_command.AddFrameToQueue( oFrame );  } catch ( Exception e )  { Console.WriteLine( e ); }}
	    /// <summary>
	    /// Sends a JSON object with "md5" and "file" members built by string concatenation.
	    /// </summary>
	    public void        QueryDbChange( string strMd5ServerFile, string strServerFile )	{ const string strName = "QueryDbChange"; try { Frame oFrame = new Frame(); oFrame.SetAsString( "{\"md5\":\"" + strMd5ServerFile + "\",\"file\":\"" + strServerFile + "\"}" ); oFrame.SetFrameScope( EProtocolDataFrameScope.Write ); oFrame.SetParameterID( (uint)EEdenSystemParameters.DbChange ); m_command.AddFrameToQueue( oFrame );  } catch ( Exception e )  { Console.WriteLine( e );  }}
	    /// <summary>
	    /// The payload layout is one length byte, then the encoded destination name, then blockSize
	    /// bytes read from the source at offset. For example, a name "db" of 2 bytes with blockSize
	    /// 4 gives 7 bytes: 2, 'd', 'b', then the 4 data bytes. The length byte keeps only the low
	    /// 8 bits, so names must encode to 255 bytes or fewer.
	    /// </summary>
	    public void        QueryFileAppendData( string strDestinationFile, string strSourceFile, int offset, int blockSize ) { const string strName = "QueryFileAppendData"; try 
                {
                    byte[] arrayDestinationName = Globals.encoding.GetBytes(strDestinationFile); 
                    byte[] arraySend = new byte[1 + arrayDestinationName.Length + blockSize];

                    arraySend[0] = (byte)arrayDestinationName.Length;
                    Buffer.BlockCopy(arrayDestinationName, 0, arraySend, 1, arrayDestinationName.Length);
                    

                    // File.Open with only a mode opens for read and write with no sharing, so the
                    // source must be writable and not held open elsewhere.
                    FileStream fileStreamSource = File.Open( strSourceFile, FileMode.Open); 
                    fileStreamSource.Seek(offset, SeekOrigin.Begin);

                    BinaryReader fileReaderSource = new BinaryReader( fileStreamSource);
                    byte[] arrayReaded = new byte[blockSize];
                    int iReadBytes = fileReaderSource.Read(arrayReaded, 0, blockSize);
                    // A short read throws, and the catch below logs it, so nothing is sent. The
                    // last block of a file must therefore ask for exactly the bytes that remain.
                    if (iReadBytes != blockSize)
                    {
                        fileReaderSource.Close();
                        fileReaderSource = null;

                        fileStreamSource.Close();
                        fileStreamSource.Dispose();
                        fileStreamSource = null;

                        arrayReaded = null;
                        arraySend = null;
                        arrayDestinationName = null;

                        throw new syvelinException(EError.Failed, "Request bytes " + blockSize + " but read " + iReadBytes);
                    }

                   Buffer.BlockCopy(arrayReaded, 0, arraySend, arrayDestinationName.Length+1, blockSize);


                    Frame oFrame = new Frame(); 
				    oFrame.SetAsData( arraySend ); 
				    oFrame.SetFrameScope( EProtocolDataFrameScope.Write ); 
				    oFrame.SetParameterID( (uint)EEdenSystemParameters.FileData ); 
				    m_command.AddFrameToQueue( oFrame );


                    fileReaderSource.Close();
                    fileReaderSource = null;

                    fileStreamSource.Close();
                    fileStreamSource.Dispose();
                    fileStreamSource = null;

                    arrayReaded = null;
                    arraySend = null;
                    arrayDestinationName = null;
                 } catch ( Exception e )  { Console.WriteLine( e );  }}
         
         
	    /// <summary>
	    /// A download already in process is refused. Otherwise the destination file is deleted and
	    /// the record is reset and armed with the destination path. A DbMd5 query and a Donwload
	    /// request carrying the client hash are then queued. Every later step happens in
	    /// update_download_configuration as monitor frames arrive.
	    /// </summary>
	    public void        QueryDownloadConfiguration( string strFileDestination, string strMd5Configuration = "00000000000000000000000000000000" )	
		    { const string strName = "QueryDownloadConfiguration"; try 
        { 
            if( m_oDownloadConfiguration.bInProcess )
                 throw new Exception( "Download in process..." ); 

            if( Utility.FileExists( strFileDestination) )
                Utility.FileDelete( strFileDestination );
                

			m_oDownloadConfiguration.Init();
			m_oDownloadConfiguration.bInProcess = true;
			m_oDownloadConfiguration.strClientDbFile = strFileDestination;
			// The hash is stored lowercased but sent exactly as given.
			m_oDownloadConfiguration.strClientMd5 = strMd5Configuration.ToLower();

			// The hash query is queued before the download request, so its reply can be stored
			// before the end-of-download check compares the hashes.
			QueryDbMd5();

			Frame oFrame = new Frame(); 
			oFrame.SetAsString( strMd5Configuration ); 
			oFrame.SetFrameScope( EProtocolDataFrameScope.Read ); 
			oFrame.SetParameterID( (uint)EEdenSystemParameters.Donwload ); 
			m_command.AddFrameToQueue( oFrame ); 
		} 
		catch ( Exception e ) { Console.WriteLine( e ); } }		
		
	    public void        QueryUploadConfiguration( string strFileSource, int blockSize = 524288 ) 
			{ 
                throw new syvelinException( EError.NotImplemented, "QueryUploadConfiguration" );
			} 

        /// <summary>
        /// A Read of the current raw-bus-message setting; SendEnableRawBusMessage writes it.
        /// </summary>
        public void        QueryEnableRawBusMessage()								{ const string strName = "QueryEnableRawBusMessage"; try { Frame oFrame = new Frame(); oFrame.SetAsUChar( 0 ); oFrame.SetFrameScope(EProtocolDataFrameScope.Read); oFrame.SetParameterID((uint)EEdenSystemParameters.EnableRawBusMessage); m_command.AddFrameToQueue(oFrame); } catch (Exception e) { Console.WriteLine(e); } }
        /// <summary>
        /// A Read of the client-log setting; SendEnableLogClients writes it.
        /// </summary>
        public void        QueryEnableLogClients()									{ const string strName = "QueryEnableLogClients"; try { Frame oFrame = new Frame(); oFrame.SetAsUChar( 0 ); oFrame.SetFrameScope(EProtocolDataFrameScope.Read); oFrame.SetParameterID((uint)EEdenSystemParameters.LogClients); m_command.AddFrameToQueue(oFrame); } catch (Exception e) { Console.WriteLine(e); } }

		/// <summary>
		/// The user name is sent as the string value with Read scope.
		/// </summary>
		public void        QueryUserProjectJson( string strUserName )			    { const string strName = "QueryUserProjectJson"; try { Frame oFrame = new Frame(); oFrame.SetAsString( strUserName ); oFrame.SetFrameScope(EProtocolDataFrameScope.Read); oFrame.SetParameterID((uint)EEdenSystemParameters.UserProject); m_command.AddFrameToQueue(oFrame); } catch (Exception e) { Console.WriteLine(e); } }

        /// <summary>
        /// These four server queries differ only in parameter ID, each sending a UChar 0 with Read
        /// scope.
        /// </summary>
        public void QueryServerSerial() { const string strName = "QueryServerSerial"; try { Frame oFrame = new Frame(); oFrame.SetAsUChar(0); oFrame.SetFrameScope(EProtocolDataFrameScope.Read); oFrame.SetParameterID((uint)EEdenSystemParameters.Serial); m_command.AddFrameToQueue(oFrame); } catch (Exception e) { Console.WriteLine(e); } }
        public void QueryServerLicenseID() { const string strName = "QueryServerLicenseID"; try { Frame oFrame = new Frame(); oFrame.SetAsUChar(0); oFrame.SetFrameScope(EProtocolDataFrameScope.Read); oFrame.SetParameterID((uint)EEdenSystemParameters.LicenseID); m_command.AddFrameToQueue(oFrame); } catch (Exception e) { Console.WriteLine(e); } }
        public void QueryServerVersion() { const string strName = "QueryServerVersion"; try { Frame oFrame = new Frame(); oFrame.SetAsUChar(0); oFrame.SetFrameScope(EProtocolDataFrameScope.Read); oFrame.SetParameterID((uint)EEdenSystemParameters.Version); m_command.AddFrameToQueue(oFrame); } catch (Exception e) { Console.WriteLine(e); } }
        public void QueryServerName() { const string strName = "QueryServerName"; try { Frame oFrame = new Frame(); oFrame.SetAsUChar(0); oFrame.SetFrameScope(EProtocolDataFrameScope.Read); oFrame.SetParameterID((uint)EEdenSystemParameters.ServerName); m_command.AddFrameToQueue(oFrame); } catch (Exception e) { Console.WriteLine(e); } }

	
        /// <summary>
        /// This one sends the uid as a ULong, where the other per-uid queries use UInt.
        /// </summary>
        public void        QueryParameterReady( uint uid )						    { const string strName = "QueryParameterReady"; try { Frame oFrame = new Frame(); oFrame.SetAsULong( uid ); oFrame.SetFrameScope(EProtocolDataFrameScope.Read); oFrame.SetParameterID((uint)EEdenSystemParameters.Ready); m_command.AddFrameToQueue(oFrame); } catch (Exception e) { Console.WriteLine(e); }}
	    /// <summary>
	    /// A Read of ClientsCount with a UChar 0 value.
	    /// </summary>
	    public void        QueryClientsCount()									    { const string strName = "QueryClientsCount"; try { Frame oFrame = new Frame(); oFrame.SetAsUChar( 0 ); oFrame.SetFrameScope(EProtocolDataFrameScope.Read); oFrame.SetParameterID((uint)EEdenSystemParameters.ClientsCount); m_command.AddFrameToQueue(oFrame); } catch (Exception e) { Console.WriteLine(e); }}
	    /// <summary>
	    /// The keep-alive thread uses this as its heartbeat. Any reply frame on the monitor
	    /// refreshes the watchdog timestamp.
	    /// </summary>
	    public void        QueryServerTimeStamp()								    { const string strName = "QueryServerTimeStamp"; try { Frame oFrame = new Frame(); oFrame.SetAsUChar( 0 ); oFrame.SetFrameScope(EProtocolDataFrameScope.Read); oFrame.SetParameterID((uint)EEdenSystemParameters.TimeStamp); m_command.AddFrameToQueue(oFrame); } catch (Exception e) { Console.WriteLine(e); }}
	    /// <summary>
	    /// The command text is sent unchanged as a Write of ExecuteCommandLine.
	    /// </summary>
	    public void        QueryExecuteCommandLine( string strCommand )	        { const string strName = "QueryExecuteCommandLine"; try { Frame oFrame = new Frame(); oFrame.SetAsString( strCommand ); oFrame.SetFrameScope(EProtocolDataFrameScope.Write); oFrame.SetParameterID((uint)EEdenSystemParameters.ExecuteCommandLine); m_command.AddFrameToQueue(oFrame); } catch (Exception e) { Console.WriteLine(e); }} 
	
        /// <summary>
        /// Wraps the text as XML: a message element with the numeric priority as its level
        /// attribute and the text in a CDATA section. For example, level 2 and "hi" gives
        /// &lt;message level="2"&gt;&lt;![CDATA[hi]]&gt;&lt;/message&gt;.
        /// </summary>
        public void        SendBroadcastMessage( string strMessage, syvelin.Eden.EPriorityLevel eLevel )		    { const string strName = "SendBroadcastMessage"; try { Frame oFrame = new Frame(); oFrame.SetAsString( "<message level=\"" + (int)eLevel + "\"><![CDATA[" + strMessage + "]]></message>" ); oFrame.SetFrameScope(EProtocolDataFrameScope.Write); oFrame.SetParameterID((uint)EEdenSystemParameters.Message); m_command.AddFrameToQueue(oFrame); } catch (Exception e) { Console.WriteLine(e); }}
        /// <summary>
        /// The string is sent unchanged to CustomData.
        /// </summary>
        public void SendBroadcastData(string strData) { const string strName = "SendBroadcastData"; try { Frame oFrame = new Frame(); oFrame.SetAsString(strData); oFrame.SetFrameScope(EProtocolDataFrameScope.Write); oFrame.SetParameterID((uint)EEdenSystemParameters.CustomData); m_command.AddFrameToQueue(oFrame); } catch (Exception e) { Console.WriteLine(e); } }


        /// <summary>
        /// A Write of 1 for true and 0 for false.
        /// </summary>
        public void        SendEnableRawBusMessage( bool bEnable )				    { const string strName = "SendEnableRawBusMessage"; try { Frame oFrame = new Frame(); oFrame.SetAsUChar((byte)(bEnable?1:0)); oFrame.SetFrameScope(EProtocolDataFrameScope.Write); oFrame.SetParameterID((uint)EEdenSystemParameters.EnableRawBusMessage); m_command.AddFrameToQueue(oFrame); } catch (Exception e) { Console.WriteLine(e); }}
        public void        SendEnableLogClients(bool bEnable ) { const string strName = "SendEnableLogClients"; try { Frame oFrame = new Frame(); oFrame.SetAsUChar((byte)(bEnable ? 1 : 0)); oFrame.SetFrameScope(EProtocolDataFrameScope.Write); oFrame.SetParameterID((uint)EEdenSystemParameters.LogClients); m_command.AddFrameToQueue(oFrame); } catch (Exception e) { Console.WriteLine(e); } }

	    public void        SendParameterValueAsFrame( IFrame iFrame )				    { const string strName = "SendParameterValueAsFrame"; try { AddFrameToQueue( iFrame ); } catch ( Exception e )  { Console.WriteLine( e );  }}    
	    /// <summary>
	    /// bPhysical selects Physical scope instead of Write; the four setters below follow the
	    /// same pattern with other value types.
	    /// </summary>
	    public void        SendParameterValueAsByte( uint uid, byte val, bool bPhysical = false )			{ const string strName = "SendParameterValueAsByte"; try { Frame oFrame = new Frame(); oFrame.SetAsUChar( val ); oFrame.SetFrameScope( bPhysical ? EProtocolDataFrameScope.Physical : EProtocolDataFrameScope.Write  ); oFrame.SetParameterID( uid ); m_command.AddFrameToQueue( oFrame ); } catch ( Exception e )  { Console.WriteLine( e );  }}
	    public void        SendParameterValueAsFloat( uint uid, float val, bool bPhysical = false )			{ const string strName = "SendParameterValueAsFloat"; try { Frame oFrame = new Frame(); oFrame.SetAsFloat( val ); oFrame.SetFrameScope( bPhysical ? EProtocolDataFrameScope.Physical : EProtocolDataFrameScope.Write );	oFrame.SetParameterID( uid ); m_command.AddFrameToQueue( oFrame ); } catch ( Exception e )  { Console.WriteLine( e );  }}
	    public void        SendParameterValueAsUint( uint uid, uint val, bool bPhysical = false )			{ const string strName = "SendParameterValueAsUint"; try { Frame oFrame = new Frame(); oFrame.SetAsUInt( val ); oFrame.SetFrameScope( bPhysical ? EProtocolDataFrameScope.Physical : EProtocolDataFrameScope.Write );	oFrame.SetParameterID( uid ); m_command.AddFrameToQueue( oFrame ); } catch ( Exception e )  { Console.WriteLine( e );  }}
	    public void        SendParameterValueAsString( uint uid, string val, bool bPhysical = false )		{ const string strName = "SendParameterValueAsString"; try { Frame oFrame = new Frame(); oFrame.SetAsString( val ); oFrame.SetFrameScope( bPhysical ? EProtocolDataFrameScope.Physical : EProtocolDataFrameScope.Write );	oFrame.SetParameterID( uid ); m_command.AddFrameToQueue( oFrame );	} catch ( Exception e ) { Console.WriteLine( e ); }}
	    public void        SendParameterValueAsArray( uint uid, byte[] val, bool bPhysical = false )		{ const string strName = "SendParameterValueAsArray"; try { Frame oFrame = new Frame(); oFrame.SetAsData( val ); oFrame.SetFrameScope( bPhysical ? EProtocolDataFrameScope.Physical : EProtocolDataFrameScope.Write );	oFrame.SetParameterID( uid ); m_command.AddFrameToQueue( oFrame );	} catch ( Exception e ) { Console.WriteLine( e ); }}
        /// <summary>
        /// Sends the raw bytes to the Quantum parameter, with Physical or Write scope as requested.
        /// </summary>
        public void        SendQuantumFrame(byte[] data, bool bPhysical = false) { const string strName = "SendParameterValueAsFrame"; try { Frame oFrame = new Frame(); oFrame.SetAsData( data); oFrame.SetFrameScope( bPhysical ? EProtocolDataFrameScope.Physical : EProtocolDataFrameScope.Write); oFrame.SetParameterID(EEdenSystemParameters.Quantum); m_command.AddFrameToQueue(oFrame); } catch (Exception e) { Console.WriteLine(e); } } 
	}
}
