/*
 * Holds several helpers for a WPF program: a circular byte queue guarded by a lock, a holder that
 * pairs a socket with a receive buffer, a numeric-entry dialog with an integer subclass that
 * enforces bounds, static walkers for the logical and visual trees, a dialog that edits an IPv4
 * host, subnet and gateway as four octet boxes each, and a disposable that overrides the mouse
 * cursor for a while. The queue keeps a read position, a write position and a count over a fixed
 * array, and wraps both positions at the array's end. It truncates reads and writes to what is
 * available instead of blocking. The dialogs re-validate on every text change and enable OK only
 * while the input is acceptable. Most constructors log an exception through LoggingHelper and then
 * rethrow it, while event handlers log and carry on.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text.RegularExpressions;
using Microsoft.Win32;
using System.Net;
using System.Net.Sockets;
using System.Linq;

namespace MELDARIA.WPFHelper
{
    /// <summary>
    /// Ring buffer: m_nDataCount bytes sit from m_nReadPos onward, wrapping at the array's end, and
    /// m_nWritePos equals (m_nReadPos + m_nDataCount) modulo the capacity. Reads take the writer
    /// lock too, because they advance m_nReadPos.
    /// </summary>
    public class FIFOQueue
    {
        /// <summary>
        /// Backing storage; its length is the fixed capacity.
        /// </summary>
        byte[] m_aryBuffer;
        /// <summary>
        /// Index of the next byte to hand out.
        /// </summary>
        int m_nReadPos;
        /// <summary>
        /// Index where the next written byte goes.
        /// </summary>
        int m_nWritePos;
        /// <summary>
        /// Number of queued bytes, kept between 0 and the capacity.
        /// </summary>
        int m_nDataCount;

        /// <summary>
        /// GetCount takes the reader lock and every method that moves a position takes the writer
        /// lock; a timeout of -1 waits indefinitely.
        /// </summary>
        System.Threading.ReaderWriterLock m_rwl;

        public FIFOQueue(int nBufferSize)
        {
            m_aryBuffer = new byte[nBufferSize];
            m_rwl = new System.Threading.ReaderWriterLock();
        }

        public FIFOQueue(byte[] aryBuffer)
        {
            Attach(aryBuffer);
            m_rwl = new System.Threading.ReaderWriterLock();
        }

        /// <summary>
        /// Swaps in new storage and resets every position, so any queued bytes are discarded; this
        /// runs outside the lock.
        /// </summary>
        public void Attach(byte[] aryBuffer)
        {
            m_aryBuffer = aryBuffer;
            m_nReadPos = 0;
            m_nWritePos = 0;
            m_nDataCount = 0;
        }

        public int GetCount()
        {
            int nResult = 0;

            try
            {
                m_rwl.AcquireReaderLock(-1);
                nResult = m_nDataCount;
            }
            catch(Exception e)
            {
                LoggingHelper.ErrorLog(e);
                throw e;
            }
            finally
            {
                m_rwl.ReleaseLock();
            }

            return nResult;
        }

        public byte ReadByte()
        {
            try
            {
                m_rwl.AcquireWriterLock(-1);
                // With no storage attached, or with nothing queued, the result is 0, which cannot be
                // told apart from a real 0 byte.
                if (m_aryBuffer == null || m_nDataCount == 0)
                {
                    return 0;
                }

                byte bResult = m_aryBuffer[m_nReadPos++];
                if (m_nReadPos >= m_aryBuffer.Length)
                {
                    m_nReadPos = 0;
                }
                m_nDataCount--;
                
                return bResult;
            }
            catch(Exception e)
            {
                LoggingHelper.ErrorLog(e);
                throw e;
            }
            finally
            {
                m_rwl.ReleaseLock();
            }
        }

        /// <summary>
        /// Returns up to nLength bytes, or fewer when fewer are queued, copying in two pieces when
        /// the data wraps. Example: capacity 8, read position 6, count 5, nLength 4: the first copy
        /// takes indices 6 and 7, the read position wraps to 0, the second copy takes indices 0 and
        /// 1, and the queue ends at position 2 with count 1.
        /// </summary>
        public byte[] Read(int nLength)
        {
            try
            {
                m_rwl.AcquireWriterLock(-1);
                if (m_aryBuffer == null)
                {
                    // No storage gives null, whereas an empty queue gives an empty array.
                    return null;
                }

                // A negative nLength still reaches the array allocation, which throws; the
                // exception is logged and rethrown.
                if (nLength > m_nDataCount)
                {
                    nLength = m_nDataCount;
                }

                byte[] aryResult = new byte[nLength];
                int nLen1 = nLength;
                // Limits the first piece to the bytes before the end of the array.
                if (m_nReadPos + nLen1 > m_aryBuffer.Length)
                {
                    nLen1 = m_aryBuffer.Length - m_nReadPos;
                }

                Array.Copy(m_aryBuffer, m_nReadPos, aryResult, 0, nLen1);
                m_nDataCount -= nLen1;
                m_nReadPos += nLen1;
                if (m_nReadPos >= m_aryBuffer.Length)
                {
                    m_nReadPos = 0;
                }

                // m_nReadPos was just wrapped to 0, so this second piece is read from the start of
                // the array.
                if (nLength - nLen1 > 0)
                {
                    Array.Copy(m_aryBuffer, m_nReadPos, aryResult, nLen1, nLength - nLen1);
                    m_nDataCount -= nLength - nLen1;
                    m_nReadPos += nLength - nLen1;
                }

                return aryResult;
            }
            catch(Exception e)
            {
                LoggingHelper.ErrorLog(e);
                throw e;
            }
            finally
            {
                m_rwl.ReleaseLock();
            }
        }

        /// <summary>
        /// Appends as many bytes as free space allows and silently drops the rest, without telling
        /// the caller how many were stored. Example: capacity 8, read position 4, count 2, write
        /// position 6, writing 5 bytes: 6 are free, so all 5 fit; indices 6 and 7 are filled, the
        /// position wraps, indices 0 to 2 are filled, and the queue ends at write position 3 with
        /// count 7.
        /// </summary>
        public void Write(byte[] aryData)
        {
            try
            {
                m_rwl.AcquireWriterLock(-1);
                if (m_aryBuffer == null)
                {
                    return;
                }

                // A null aryData throws here, inside the try, so it is logged and rethrown.
                int nLength = aryData.Length;
                if (nLength > m_aryBuffer.Length - m_nDataCount)
                {
                    nLength = m_aryBuffer.Length - m_nDataCount;
                }

                int nLen1 = nLength;
                // Splits the copy when it would run past the end of the array.
                if (m_nWritePos + nLength > m_aryBuffer.Length)
                {
                    nLen1 = m_aryBuffer.Length - m_nWritePos;
                }

                Array.Copy(aryData, 0, m_aryBuffer, m_nWritePos, nLen1);
                m_nDataCount += nLen1;
                m_nWritePos += nLen1;
                if (m_nWritePos >= m_aryBuffer.Length)
                {
                    m_nWritePos = 0;
                }

                if (nLength - nLen1 > 0)
                {
                    Array.Copy(aryData, nLen1, m_aryBuffer, m_nWritePos, nLength - nLen1);
                    m_nDataCount += nLength - nLen1;
                    m_nWritePos += nLength - nLen1;
                }
            }
            catch(Exception e)
            {
                LoggingHelper.ErrorLog(e);
                throw e;
            }
            finally
            {
                m_rwl.ReleaseLock();
            }
        }

        /// <summary>
        /// Only resets the positions and the count; old bytes stay in the array but can no longer
        /// be read.
        /// </summary>
        public void Clear()
        {
            try
            {
                m_rwl.AcquireWriterLock(-1);
                m_nReadPos = 0;
                m_nWritePos = 0;
                m_nDataCount = 0;
            }
            catch(Exception e)
            {
                LoggingHelper.ErrorLog(e);
                throw e;
            }
            finally
            {
                m_rwl.ReleaseLock();
            }
        }
    }

    /// <summary>
    /// Pairs a socket with a buffer allocated once at construction; GetBuffer returns that same
    /// array on every call, so all callers share it.
    /// </summary>
    public class SockState
    {
        protected Socket m_sock;
        protected byte[] m_aryBuffer;

        public SockState(Socket sock, int nBufferSize)
        {
            m_sock = sock;
            m_aryBuffer = new byte[nBufferSize];
        }

        public Socket GetSocket()
        {
            return m_sock;
        }

        public byte[] GetBuffer()
        {
            return m_aryBuffer;
        }
        
        public int GetBufferSize()
        {
            return m_aryBuffer.Length;
        }
    }

    /// <summary>
    /// SingleValueDlg.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class SingleValueDlg : Window
    {
        /// <summary>
        /// Shows sTitle as a label and prefills a textbox, capped at 20 characters, with the
        /// initial value selected and focused, so typing replaces it.
        /// </summary>
        public SingleValueDlg(string sCaption, string sTitle, double dInitialValue)
        {
            try
            {
                InitializeComponent();
                Title = sCaption;

                m_lblTitle.Content = sTitle;
                m_txtValue.MaxLength = 20;
                m_txtValue.Text = dInitialValue.ToString();
                m_txtValue.SelectAll();
                m_txtValue.Focus();

                // Adds a context menu bound to the standard Cut, Copy and Paste commands.
                ContextMenu cm = new ContextMenu();
                cm.Items.Add(ApplicationCommands.Cut);
                cm.Items.Add(ApplicationCommands.Copy);
                cm.Items.Add(ApplicationCommands.Paste);
                m_txtValue.ContextMenu = cm;

                m_btnOK.Content = Properties.Resources.OK;
                m_btnCancel.Content = Properties.Resources.CANCEL;
            }
            catch(Exception e)
            {
                LoggingHelper.ErrorLog(e);
                throw e;
            }
        }

        /// <summary>
        /// Set only when OK parses the text; until then it keeps the default 0.
        /// </summary>
        public double Value { get; private set; }

        /// <summary>
        /// On a successful parse it sets Value and DialogResult. Parse failures are swallowed, and
        /// Close in finally dismisses the dialog either way, leaving DialogResult unset after a
        /// failure.
        /// </summary>
        private void m_btnOK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Value = Convert.ToDouble(m_txtValue.Text);
                DialogResult = true;
            }
            catch(OverflowException)
            {
            }
            catch (FormatException)
            {
            }
            catch (ArgumentException)
            {
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
            finally
            {
                Close();
            }
        }

        /// <summary>
        /// Setting Text inside ReplaceText raises this event again; the nested pass finds nothing
        /// to change, which stops the recursion.
        /// </summary>
        private void m_txtValue_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                ReplaceText();
                m_btnOK.IsEnabled = CanCommit();
            }
            catch(Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// Keeps only digits, '.' and '-', and lets '-' stand only in front. Example: "a-1..2-3"
        /// becomes "-1..2-3", then "-1.2-3", then "-1.23". Replace("..", ".") handles pairs without
        /// overlap, so "1...2" becomes "1..2", which CanCommit then rejects.
        /// </summary>
        private void ReplaceText()
        {
            string sVal = Regex.Replace(m_txtValue.Text, "[^0-9\\.\\-]", String.Empty, RegexOptions.Compiled);
            sVal = sVal.Replace("..", ".");
            string ss = sVal.Length > 0 && sVal[0] == '-' ? "-" : String.Empty;
            sVal = ss + sVal.Replace("-", String.Empty);
            if (!sVal.Equals(m_txtValue.Text))
            {
                // Moves the caret back by the number of removed characters. Example: typing 'a'
                // into "12|3" gives "12a|3" with the caret at 3; after cleanup the text is "123"
                // and the caret is at 2.
                int nSelectionStart = m_txtValue.SelectionStart;
                int nDiff = m_txtValue.Text.Length - sVal.Length;
                int nNewSelectionStart = nSelectionStart - nDiff;
                m_txtValue.Text = sVal;
                m_txtValue.SelectionStart = nNewSelectionStart;
            }
        }

        /// <summary>
        /// Accepts any text double.TryParse accepts; subclasses override it to narrow what enables
        /// OK.
        /// </summary>
        protected virtual bool CanCommit()
        {
            double dVal = 0;
            return double.TryParse(m_txtValue.Text, out dVal);
        }
    }

    /// <summary>
    /// Passes the int through the double-based dialog and casts the result back.
    /// </summary>
    public sealed class IntValueDlg : SingleValueDlg
    {
        /// <summary>
        /// The field initializers run before the base constructor, so any CanCommit call made
        /// during base construction sees the full int range.
        /// </summary>
        private readonly int _min = int.MinValue;
        private readonly int _max = int.MaxValue;

        /// <summary>
        /// The bounds take effect only after the base constructor has already set and selected the
        /// initial text.
        /// </summary>
        public IntValueDlg(string sCaption, string sTitle, int nInitialValue, int nMinValue, int nMaxValue)
            : base(sCaption, sTitle, nInitialValue)
        {
            try
            {
                _min = nMinValue;
                _max = nMaxValue;
            }
            catch (Exception e)
            {
                LoggingHelper.ErrorLog(e);
                throw e;
            }
        }

        /// <summary>
        /// Hides the base property; code that holds a SingleValueDlg reference still reads the
        /// double. The cast truncates toward zero.
        /// </summary>
        public new int Value
        {
            get { return (int)base.Value; }
        }

        /// <summary>
        /// Only text int.TryParse accepts, within the inclusive bounds, enables OK, so "1.5" is
        /// refused. Example with bounds 1 to 10: "0" gives false and "10" gives true.
        /// </summary>
        protected override bool CanCommit()
        {
            bool bResult = false;
            int val = 0;
            if (int.TryParse(m_txtValue.Text, out val))
            {
                bResult = (val >= _min && val <= _max);
            }

            return bResult;
        }
    }

    public class WPFTreeHelper
    {
        //lstElement에 type을 만족하는 element를 찾아서 넣어준다..
        public static void EnumChildren(List<FrameworkElement> lstElement, Type type, DependencyObject myElement)
        {
            // Pre-order depth-first walk of the logical tree; a node is added before its children,
            // and subclasses of type match as well. A matching object that is not a
            // FrameworkElement is added as null by the as cast.
            if (type.IsInstanceOfType(myElement))
            {
                lstElement.Add(myElement as FrameworkElement);
            }

            IEnumerable children = LogicalTreeHelper.GetChildren(myElement);

            if (children == null)
            {
                return;
            }

            foreach (object child in children)
            {
                // Children that are not DependencyObjects, such as plain strings in content, are
                // skipped.
                DependencyObject dependencyChild = child as DependencyObject;
                if (dependencyChild != null)
                    EnumChildren(lstElement, type, dependencyChild);
            }
        }

        /// <summary>
        /// Climbs logical parents until none is left and returns the topmost; it returns null only
        /// when obj itself is null.
        /// </summary>
        static DependencyObject GetRoot(DependencyObject obj)
        {
            DependencyObject parent = null;

            while (obj != null)
            {
                parent = obj;
                obj = LogicalTreeHelper.GetParent(obj);
            }

            return parent;
        }

        /// <summary>
        /// Searches from the root of myElement's logical tree, not just below myElement; when that
        /// root is a Window, it also walks the logical trees of the windows it directly owns.
        /// </summary>
        public static List<FrameworkElement> EnumElements(FrameworkElement myElement, Type type)
        {
            DependencyObject rootObj = GetRoot(myElement);
            List<FrameworkElement> lstElement = new List<FrameworkElement>();
            EnumChildren(lstElement, type, rootObj);

            if (rootObj is Window)
            {
                WindowCollection ownedWindows = (rootObj as Window).OwnedWindows;
                foreach (Window window in ownedWindows)
                {
                    EnumChildren(lstElement, type, window);
                }
            }

            return lstElement;
        }

        /// <summary>
        /// Walks the visual tree below myElement without testing myElement itself. A match is
        /// collected and its descendants are not searched; a non-match is descended into. A null
        /// list is replaced by a new one, and the same list is returned.
        /// </summary>
        public static List<childType> EnumVisualElements<childType>(List<childType> lstElement, DependencyObject myElement) where childType : DependencyObject
        {
            if (lstElement == null)
            {
                lstElement = new List<childType>();
            }

            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(myElement); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(myElement, i);
                if (child != null)
                {
                    if (typeof(childType).IsInstanceOfType(child))
                    {
                        lstElement.Add(child as childType);
                    }
                    else
                    {
                        EnumVisualElements(lstElement, child);
                    }
                }
            }

            return lstElement;
        }
    }

    /// <summary>
    /// IPSettingDlg.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class IPSettingDlg : Window
    {
        /// <summary>
        /// Host octet boxes in address order; the subnet and gateway arrays follow the same layout.
        /// </summary>
        TextBox[] m_aryHost;
        TextBox[] m_arySubnet;
        TextBox[] m_aryDG;
        /// <summary>
        /// Boxes that currently fail validation, shared by CheckEntries and m_tbDG_TextChanged
        /// across all groups; OK can be enabled only while it is empty.
        /// </summary>
        List<Object> m_lstInvalid = new List<object>();
        /// <summary>
        /// Addresses the host may not take; it stays null in constructors that do not receive it,
        /// which turns the duplicate check off.
        /// </summary>
        List<IPAddress> m_lstException;

        public IPSettingDlg(IPAddress ipHostAddress, IPAddress ipSubnetMask, IPAddress ipDefaultGW, IPAddress ipNICIPv4Mask)
        {
            try
            {
                InitializeComponent();
                HostAddress = ipHostAddress;
                SubnetMask = ipSubnetMask;
                DefaultGW = ipDefaultGW;
                NICIPv4Mask = ipNICIPv4Mask;

                m_aryHost = new TextBox[] { m_tbHost1, m_tbHost2, m_tbHost3, m_tbHost4 };
                m_arySubnet = new TextBox[] { m_tbSubnet1, m_tbSubnet2, m_tbSubnet3, m_tbSubnet4 };
                m_aryDG = new TextBox[] { m_tbDG1, m_tbDG2, m_tbDG3, m_tbDG4 };

                // GetAddressBytes returns the octets in address order, matching box order 1 to 4.
                InitEntries(m_aryHost, HostAddress.GetAddressBytes());
                InitEntries(m_arySubnet, SubnetMask.GetAddressBytes());
                InitEntries(m_aryDG, DefaultGW.GetAddressBytes());

                byte[] baMask = ipNICIPv4Mask.GetAddressBytes();
                int nIndex = 0;
                foreach (TextBox tb in m_aryHost)
                {
                    if (baMask[nIndex] != 255)
                    {
                        tb.IsEnabled = true;
                    }

                    nIndex++;
                }

                // 첫번째로 수정이 가능한 entry에 포커스를 준다.
                foreach (TextBox tb in m_aryHost)
                {
                    if (tb.IsEnabled)
                    {
                        tb.Focus();
                        break;
                    }
                }

                Title = Properties.Resources.IP_SETTING;
                m_chkIsEditGWEnabled.Content = Properties.Resources.IP_DEFAULTGATEWAY;
                m_btnOK.Content = Properties.Resources.OK;
                m_btnCancel.Content = Properties.Resources.CANCEL;
            }
            catch(Exception e)
            {
                LoggingHelper.ErrorLog(e);
                throw e;
            }
        }

        /// <summary>
        /// When bOnlyHostAddress is true, Create shows only empty, editable host boxes.
        /// </summary>
        public IPSettingDlg(bool bOnlyHostAddress)
        {
            try
            {
                InitializeComponent();
                if (bOnlyHostAddress)
                {
                    Create();
                }
            }
            catch(Exception e)
            {
                LoggingHelper.ErrorLog(e);
                throw e;
            }
        }

        public IPSettingDlg(bool bOnlyHostAddress, List<IPAddress> lstException)
        {
            try
            {
                InitializeComponent();
                m_lstException = lstException;
                if (bOnlyHostAddress)
                {
                    Create();
                }
            }
            catch (Exception e)
            {
                LoggingHelper.ErrorLog(e);
                throw e;
            }
        }

        /// <summary>
        /// Host-only variant with the boxes prefilled and all editable; CheckEntries then sets OK's
        /// initial state.
        /// </summary>
        public IPSettingDlg(IPAddress ipHostAddress)
        {
            try
            {
                InitializeComponent();
                m_grdSubnet.Visibility = System.Windows.Visibility.Hidden;
                m_grdDefaultGW.Visibility = System.Windows.Visibility.Hidden;
                m_chkIsEditGWEnabled.Visibility = System.Windows.Visibility.Hidden;
                HostAddress = ipHostAddress;

                m_aryHost = new TextBox[] { m_tbHost1, m_tbHost2, m_tbHost3, m_tbHost4 };
                InitEntries(m_aryHost, HostAddress.GetAddressBytes());

                foreach (TextBox tb in m_aryHost)
                {
                    tb.IsEnabled = true;
                }

                // 첫번째로 수정이 가능한 entry에 포커스를 준다.
                foreach (TextBox tb in m_aryHost)
                {
                    if (tb.IsEnabled)
                    {
                        tb.Focus();
                        break;
                    }
                }

                CheckEntries(m_aryHost);
            }
            catch(Exception e)
            {
                LoggingHelper.ErrorLog(e);
                throw e;
            }
        }

        /// <summary>
        /// Replaced on OK only for groups whose grid is visible; otherwise they keep what a
        /// constructor set, or null.
        /// </summary>
        public IPAddress HostAddress { get; private set; }
        public IPAddress SubnetMask { get; private set; }
        public IPAddress DefaultGW { get; private set; }
        IPAddress NICIPv4Mask { get; set; }

        /// <summary>
        /// Joins each group's box texts with dots and parses them. A parse failure is logged and
        /// the dialog stays open with DialogResult unset.
        /// </summary>
        private void m_btnOK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string sHostAddress = string.Format("{0}.{1}.{2}.{3}", m_tbHost1.Text, m_tbHost2.Text, m_tbHost3.Text, m_tbHost4.Text);
                HostAddress = IPAddress.Parse(sHostAddress);

                if (m_grdSubnet.Visibility == System.Windows.Visibility.Visible)
                {
                    string sSubnet = string.Format("{0}.{1}.{2}.{3}", m_tbSubnet1.Text, m_tbSubnet2.Text, m_tbSubnet3.Text, m_tbSubnet4.Text);
                    SubnetMask = IPAddress.Parse(sSubnet);
                }
                if (m_grdDefaultGW.Visibility == System.Windows.Visibility.Visible)
                {
                    string sDefaultGW = string.Format("{0}.{1}.{2}.{3}", m_tbDG1.Text, m_tbDG2.Text, m_tbDG3.Text, m_tbDG4.Text);
                    DefaultGW = IPAddress.Parse(sDefaultGW);
                }

                DialogResult = true;
                Close();
            }
            catch(Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// Uses OriginalSource, so one handler on a container serves every box inside it.
        /// </summary>
        private void ProcessLostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                TextBox textbox = e.OriginalSource as TextBox;
                if (textbox != null)
                {
                    textbox.SelectAll();
                }
            }
            catch(Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                return;
            }
        }

        /// <summary>
        /// Runs CheckEntries on the group that owns the edited box; subnet boxes belong to neither
        /// group and are not checked here.
        /// </summary>
        private void ProcessTextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                TextBox textbox = e.OriginalSource as TextBox;
                if (m_aryHost.Contains(textbox))
                {
                    CheckEntries(m_aryHost);
                }
                else if (m_aryDG.Contains(textbox))
                {
                    CheckEntries(m_aryDG);
                }
            }
            catch(Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                return;
            }
        }

        /// <summary>
        /// Validates only the edited box: m_tbHost1 must be 1 to 223 and not 127, and any other box
        /// 0 to 255. Unlike CheckEntries, it skips the duplicate-address check and enables OK as
        /// soon as the invalid list empties.
        /// </summary>
        private void m_tbDG_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                TextBox tb = e.OriginalSource as TextBox;

                int nResult;
                bool bResult = true;
                if (tb == m_tbHost1)
                {
                    if (!IsValidEntry(tb.Text, 1, 223, out nResult))
                    {
                        bResult = false;
                    }
                    else if (nResult == 127)
                    {
                        bResult = false;
                    }
                }
                else
                {
                    if (!IsValidEntry(tb.Text, 0, 255, out nResult))
                    {
                        bResult = false;
                    }
                }

                if (bResult)
                {
                    // Remove does nothing when the box was not listed.
                    m_lstInvalid.Remove(tb);
                    if (m_lstInvalid.Count == 0)
                    {
                        m_btnOK.IsEnabled = true;
                    }
                }
                else
                {
                    if (m_lstInvalid.Contains(tb) == false)
                    {
                        m_lstInvalid.Add(tb);
                        m_btnOK.IsEnabled = false;
                    }
                }
            }
            catch(Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                return;
            }
        }

        /// <summary>
        /// Checking the box enables each gateway box whose NIC mask byte is not 255; unchecking
        /// disables all of them. IsChecked == true treats the indeterminate null state as
        /// unchecked.
        /// </summary>
        private void m_chkIsEditGWEnabled_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                var chk = e.OriginalSource as CheckBox;
                if (chk.IsChecked == true)
                {
                    // 게이트웨이 설정이 되어 있다면..
                    byte[] baMask = NICIPv4Mask.GetAddressBytes();
                    int nIndex = 0;
                    foreach (TextBox tb in m_aryDG)
                    {
                        if (baMask[nIndex] == 255)
                        {
                            // 해당 부분이 255이면, 수정할 수 없게 하고, 192.168이고, 
                            // 그렇지 않다면, 10. 또는 172.가 붙은 것임.
                            // 그렇다면, 사용자가 수정할 수 있게 한다.
                        }
                        else
                        {
                            tb.IsEnabled = true;
                        }
                        nIndex++;
                    }
                }
                else
                {
                    foreach (TextBox tb in m_aryDG)
                    {
                        tb.IsEnabled = false;
                    }
                }
            }
            catch(Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                return;
            }
        }

        /// <summary>
        /// A typed '.' is consumed and moves focus to the next control, so typing "192.168" fills
        /// two boxes. Any other input that is not a single digit 0 to 9 is refused; range limits
        /// are left to the text-changed handlers.
        /// </summary>
        private void ProcessPreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            try
            {
                int nResult;
                if (e.Text.Equals("."))
                {
                    e.Handled = true;
                    UIElement ue = e.OriginalSource as UIElement;

                    if (ue != null)
                    {
                        ue.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                    }
                    return;
                }
                else if(!IsValidEntry(e.Text, 0, 9, out nResult))
                {
                    e.Handled = true;
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                return;
            }
        }

        /// <summary>
        /// Host boxes are enabled but left empty, so the CheckEntries call below marks all four
        /// invalid and disables OK.
        /// </summary>
        private void Create()
        {
            m_grdSubnet.Visibility = System.Windows.Visibility.Hidden;
            m_grdDefaultGW.Visibility = System.Windows.Visibility.Hidden;
            m_chkIsEditGWEnabled.Visibility = System.Windows.Visibility.Hidden;
            m_aryHost = new TextBox[] { m_tbHost1, m_tbHost2, m_tbHost3, m_tbHost4 };
            foreach (TextBox tb in m_aryHost)
            {
                tb.IsEnabled = true;
            }

            // 첫번째로 수정이 가능한 entry에 포커스를 준다.
            foreach (TextBox tb in m_aryHost)
            {
                if (tb.IsEnabled)
                {
                    tb.Focus();
                    break;
                }
            }

            CheckEntries(m_aryHost);
        }

        public void CheckEntries(TextBox[] aryEntries)
        {
            //  범위를 벗어나면 예외 처리.
            bool bIsValidEntry;
            int nResult;
            foreach (TextBox textbox in aryEntries)
            {
                bIsValidEntry = true;

                if (textbox.Text.Length < 1)
                {
                    bIsValidEntry = false;
                }
                else if (textbox == aryEntries[0])
                {
                    if (!IsValidEntry(textbox.Text, 1, 223, out nResult))
                        bIsValidEntry = false;
                    else if (nResult == 127)
                        bIsValidEntry = false;
                }
                else
                {
                    if (!IsValidEntry(textbox.Text, 0, 255, out nResult))
                        bIsValidEntry = false;
                }

                if (bIsValidEntry == true)
                {
                    m_lstInvalid.Remove(textbox);
                }
                else
                {
                    if (m_lstInvalid.Contains(textbox) == false)
                    {
                        m_lstInvalid.Add(textbox);
                    }
                }
            }

            // 입력하려는 숫자가 중복되지 않도록 해야 함...
            if (m_lstInvalid.Count == 0)
            {
                // This compares whichever group was passed, gateway boxes included, against the
                // exception list.
                if (!HasSameHostAddress(aryEntries))
                {
                    m_btnOK.IsEnabled = true;
                    return;
                }
            }

            m_btnOK.IsEnabled = false;
        }

        /// <summary>
        /// Parsing here cannot fail, because it runs only after every box in the group has passed
        /// the range checks. IPAddress.Equals compares address values.
        /// </summary>
        private bool HasSameHostAddress(TextBox[] aryEntries)
        {
            if (m_lstException == null) return false;

            string sHostAddress = string.Format("{0}.{1}.{2}.{3}", aryEntries[0].Text, aryEntries[1].Text, aryEntries[2].Text, aryEntries[3].Text);
            var ipHost = IPAddress.Parse(sHostAddress);

            foreach (IPAddress ip in m_lstException)
            {
                if (ipHost.Equals(ip))
                {
                    return true;
                }
            }

            return false;
        }

        //*******************************
        // STATIC MEMBERS
        //*******************************
        public static long GetValueOfIPAddress(IPAddress ipa)
        {
            byte[] aryaddr = ipa.GetAddressBytes();

            return (long)BitConverter.ToInt32(aryaddr, 0) & 0x00000000ffffffff;
        }

        public static bool IsValidEntry(string sEntry, out int nResult)
        {
            return IsValidEntry(sEntry, 0, 255, out nResult);
        }

        /// <summary>
        /// Inclusive range check. nResult holds the parsed number even when it is out of range, and
        /// 0 when parsing fails. The default integer style allows surrounding whitespace and a
        /// leading sign.
        /// </summary>
        public static bool IsValidEntry(string sEntry, int nMin, int nMax, out int nResult)
        {
            if (int.TryParse(sEntry, out nResult) == true)
            {
                if (nResult >= nMin && nResult <= nMax)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Writes byte i into box i, so bEntries needs at least as many items as there are boxes.
        /// Each assignment raises TextChanged on that box.
        /// </summary>
        public static void InitEntries(TextBox[] aryEntries, byte[] bEntries)
        {
            // 텍스트 박스 초기화
            int nIndex = 0;
            foreach (TextBox tb in aryEntries)
            {
                tb.Text = bEntries[nIndex].ToString();
                tb.SelectAll();
                nIndex++;
            }
        }
    }

    /// <summary>
    /// Meant for a using block: the constructor saves the current override and applies newCursor,
    /// and Dispose restores the saved one, so nested uses unwind in reverse order.
    /// </summary>
    public class ChangeCursor : IDisposable
    {
        Cursor m_backup;
        public ChangeCursor(Cursor newCursor)
        {
            try
            {
                // A null OverrideCursor means no override is active, and restoring null removes
                // the override.
                m_backup = Mouse.OverrideCursor;
                Mouse.OverrideCursor = newCursor;
            }
            catch (Exception e)
            {
                LoggingHelper.ErrorLog(e);
                throw e;
            }
        }

        public void Dispose()
        {
            Mouse.OverrideCursor = m_backup;
        }
    }
}
