/*
 * Sends input events, namely mouse actions, mouse moves, scrolls, keyboard text and virtual keys,
 * to a gateway over TCP or UDP. SetGateway stores the target, Start opens a TCP socket with an
 * asynchronous connect or prepares a UDP socket and endpoint, and each Send method builds a small
 * byte frame passed to send_frame. Every frame starts with a two-byte length, in the machine's
 * byte order, counting the bytes after it, followed by a one-byte action code and its payload.
 * Failures are only written to the console, and frames sent before a TCP connect completes are
 * dropped.
 */
using System;
using System.Text;
using System.Net.Sockets;
using System.Net;

namespace syvelin.Eden {
    /// <summary>
    /// SetGateway must be called before Start, because Start uses the stored host, port and type.
    /// </summary>
    public class TcpClientDeviceInput {

      
        /// <summary>
        /// Null after Stop; send_frame checks for null so that sending while stopped does nothing.
        /// </summary>
        private Socket m_so = null;
        private IAsyncResult m_connectAsyncResult = null;

        /// <summary>
        /// Used only in UDP mode as the SendTo target.
        /// </summary>
        private IPEndPoint m_endPoint = null;


        private string m_host = "";
        /// <summary>
        /// Any value other than "tcp" selects UDP.
        /// </summary>
        private string m_type = "tcp";
        private ushort m_port = 19000;

        /// <summary>
        /// Multiplies mouse-move deltas only; scroll deltas are sent unscaled.
        /// </summary>
        private float m_sensitivity = 1.0f;


        public float sensitivity { get { return m_sensitivity; } set { m_sensitivity = value; } }



        /// <summary>
        /// The type is compared exactly against "tcp", so "TCP" would select UDP.
        /// </summary>
        public void SetGateway(string strHost,ushort port = 19000, string strType = "tcp") {
            m_type = strType;
            m_host = strHost; m_port = port;
        }

        /// <summary>
        /// Stops any earlier socket first, then creates a socket for the current mode.
        /// </summary>
        public void Start() {
            try {
                try {
                    Stop();
                }
                catch (Exception e) {
                    Console.WriteLine(e);
                }


                // In TCP mode the host may be a name, because BeginConnect resolves it; the
                // connection completes in the background.
                if(m_type == "tcp") {
                    m_so = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                    m_so.LingerState = new LingerOption(true, 0);
                    // Lingering on with a zero timeout makes Close drop the connection at once.
                    m_connectAsyncResult = m_so.BeginConnect(m_host, m_port, new AsyncCallback(on_connection_callback), this);
                   
                }
                else {
                    // UDP needs no connect; each frame is sent to m_endPoint.
                    m_so = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                    // IPAddress.Parse accepts only a literal address, so a host name here throws
                    // and Start only logs it.
                    m_endPoint = new IPEndPoint(IPAddress.Parse(m_host), m_port);
                }

                    
            }
            catch (Exception e) {
                Console.WriteLine(e);
            }
        }




        /// <summary>
        /// Both branches close the socket and set it to null; the TCP branch also discards a
        /// pending connect and the UDP branch clears the endpoint.
        /// </summary>
        public void Stop() {
            try {

                if(m_type == "tcp") {

                    try {
                        if (m_so != null) {
                            m_so.Shutdown(SocketShutdown.Both);
                            m_so.Close();
                        }
                    }
                    catch (SocketException) { }
                    catch (ObjectDisposedException) { }
                    catch (Exception e) {
                        Console.WriteLine(e);
                    }

                    try {
                        // An unfinished connect has its wait handle closed and the result dropped,
                        // without waiting for it.
                        if (m_connectAsyncResult != null) {
                            if (!m_connectAsyncResult.IsCompleted) {
                                m_connectAsyncResult.AsyncWaitHandle.Close();
                            }
                            m_connectAsyncResult = null;
                        }
                    }
                    catch (Exception e) {
                        Console.WriteLine(e);
                    }

                    // Setting the socket to null makes later Send calls do nothing until Start
                    // runs again.
                    m_so = null;

                }
                else {
                    try {
                        if(m_so != null) {
                            m_so.Shutdown(SocketShutdown.Both);
                            m_so.Close();
                        }
                    }
                    catch(SocketException) { }
                    catch(ObjectDisposedException) { }
                    catch(Exception e) {
                        Console.WriteLine(e);
                    }

                    m_so = null;
                    m_endPoint = null;

                }

                

            }
            catch (Exception e) {
                Console.WriteLine(e);
            }
        }


        #region Actions
        /// <summary>
        /// Builds a 3-byte frame: length 1, then the action code with no payload.
        /// </summary>
        public void SendMouseAction(EDeviceInputAction eAction) {
            try {
                byte[] frame = new byte[3];

                // The length counts only the bytes after the two length bytes.
                byte[] len = BitConverter.GetBytes((ushort)1);

                frame[0] = len[0];
                frame[1] = len[1];


                frame[2] = (byte)eAction;

            
                send_frame(frame);
            }
            catch(Exception e) {
                Console.WriteLine(e);
            }
        }

        /// <summary>
        /// Builds an 11-byte frame: length 9, the MouseMove code and two 4-byte floats for x and y.
        /// </summary>
        public void SendMouseMove(float delta_x,float delta_y) {
            try {
                byte[] frame = new byte[11];

                byte[] len = BitConverter.GetBytes((ushort)9);
                frame[0] = len[0];
                frame[1] = len[1];

                frame[2] = (byte)EDeviceInputAction.MouseMove;

                // With sensitivity 2.0, a delta_x of 1.5 is sent as 3.0.
                len = BitConverter.GetBytes(delta_x * m_sensitivity);
                frame[3] = len[0];frame[4] = len[1];frame[5] = len[2];frame[6] = len[3];

                len = BitConverter.GetBytes(delta_y * m_sensitivity);
                frame[7] = len[0]; frame[8] = len[1];frame[9] = len[2]; frame[10] = len[3];

                send_frame(frame);
            }


            catch (Exception e) {
                Console.WriteLine(e);
            }
        }
        /// <summary>
        /// Same 11-byte layout as SendMouseMove with the MouseScroll code, but the deltas are not
        /// scaled.
        /// </summary>
        public void SendMouseScroll(float delta_x, float delta_y) {
            try {
                byte[] frame = new byte[11];

                byte[] len = BitConverter.GetBytes((ushort)9);
                frame[0] = len[0];
                frame[1] = len[1];

                frame[2] = (byte)EDeviceInputAction.MouseScroll;

                len = BitConverter.GetBytes(delta_x);
                frame[3] = len[0]; frame[4] = len[1]; frame[5] = len[2]; frame[6] = len[3];

                len = BitConverter.GetBytes(delta_y);
                frame[7] = len[0]; frame[8] = len[1]; frame[9] = len[2]; frame[10] = len[3];

                send_frame(frame);
            }

        

            catch (Exception e) {
                Console.WriteLine(e);
            }
        }
        /// <summary>
        /// Frame layout: two-byte length, KeyboardString code, two-byte byte count, then the
        /// encoded text.
        /// </summary>
        public void SendKeyboardText(string text) {
            try {
                byte[] data = Globals.encoding.GetBytes(text);
                // Text that encodes to 2 bytes gives a 7-byte frame with a length field of 5 and a
                // byte count of 2.
                byte[] frame = new byte[5 + data.Length];

                // GetBytes here takes an int and returns four bytes, of which only the first two
                // are copied.
                byte[] len = BitConverter.GetBytes(3+data.Length);
                frame[0] = len[0];
                frame[1] = len[1];

                frame[2] = (byte)EDeviceInputAction.KeyboardString;

                // The inner count holds the number of encoded bytes, not characters.
                len = BitConverter.GetBytes((ushort)data.Length);
                frame[3] = len[0];
                frame[4] = len[1];

                for(int i = 0; i < data.Length; i++) {
                    frame[5 + i] = data[i];
                }



                send_frame(frame);

            }
            catch (Exception e) {
                Console.WriteLine(e);
            }
        }

        /// <summary>
        /// Builds a 5-byte frame: length 3, the KeyboardVirtualKey code and the key value as two
        /// bytes.
        /// </summary>
        public void SendKeyboardVirtualKey(EVirtualKey vk) {
            try {
                byte[] frame = new byte[5];

                byte[] len = BitConverter.GetBytes((ushort)3);

                frame[0] = len[0];
                frame[1] = len[1];

                frame[2] = (byte)EDeviceInputAction.KeyboardVirtualKey;

                

                // The key is cast to ushort, so only values up to 65535 fit.
                len = BitConverter.GetBytes((ushort)vk);
                frame[3] = len[0];
                frame[4] = len[1];

                send_frame(frame);
            }
            catch (Exception e) {
                Console.WriteLine(e);
            }
        }
        #endregion

        /// <summary>
        /// In TCP mode a frame is sent only while the socket reports Connected, otherwise it is
        /// silently dropped; in UDP mode it goes straight to the stored endpoint.
        /// </summary>
        private void send_frame(byte[] data) {
            try {
                

                if(m_so != null) {
                    if(m_type == "tcp") {
                        // Until the asynchronous connect started by Start completes, Connected is
                        // false, so early frames are lost.
                        if(m_so.Connected) {
                            m_so.Send(data);
                        }
                    }
                    else
                        m_so.SendTo(data, m_endPoint);
                }

               
            }
            catch(Exception e) {
                Console.WriteLine(e);
            }
        }


        #region Authentication
        /// <summary>
        /// Completes the connect; a failure is swallowed, which leaves the socket disconnected so
        /// that send_frame drops every frame.
        /// </summary>
        private static void on_connection_callback(IAsyncResult ar) {
            TcpClientDeviceInput tcpClient = (TcpClientDeviceInput)ar.AsyncState;
            try {
                tcpClient.m_so.EndConnect(ar);

                

            }
            catch (Exception) {  }
        }
        #endregion
    }
}
