/*
 * Shows a borderless, themed modal message box whose text is drawn as HTML in a WebBrowser, with
 * an optional details section, an optional auto-close countdown and a draggable header. The static
 * Show method builds the form, stores the message, icon and details in fields, creates the buttons
 * and keeps the first page in _pendingHtml before calling ShowDialog. On load, InitializeBrowser
 * writes that page into the browser, and each finished document resizes the form to its content.
 * OnLoad then queues the countdown, which drives a progress bar and the last button's label until
 * the form closes with OK. Text or details matching a suppressed pattern return Cancel and show no
 * form.
 */
using System;
using System.Drawing;
using System.IO;
using System.Net;
using System.Windows.Forms;
using Belvivex.App.Dtos;
using Belvivex.App.Properties;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.Utilities.Theming;
namespace Belvivex.App.Forms.Common;public class FrmCustomMessageBox:BaseForm{private const int WM_NCLBUTTONDOWN=161;private const int HT_CAPTION=0x2;private const int MaxHeight=0x2bc;private const int MaxWidth=0x258;private const int MinWidth=450;private const int MinHeight=180;private static readonly string[]SuppressedPatterns=[ela.jfo.BJI(),ela.jfo.BJi(),ela.jfo.BJJ(),ela.jfo.BJj(),ela.jfo.BJK(),ela.jfo.zZ(),ela.jfo.BJk()];private MessageBoxDefaultButton _defaultButton;private System.Windows.Forms.Timer? _autoCloseTimer;private int _autoCloseDelay;private int _remainingSeconds;private bool _browserReady;private bool _detailsVisible;private string _pendingHtml=ela.jfo.Y();private Button? _detailsButton;private MessageBoxIcon _icon;private string _message=ela.jfo.Y();private Panel? _progressBar;private int _totalDuration;private int _elapsed;private const int TimerInterval=50;private string _details=ela.jfo.Y();private System.ComponentModel.IContainer? components;private Panel pnlHeader=null!;private Label lblTitle=null!;private Button btnClose=null!;private Panel pnlContent=null!;private WebBrowser webBrowser=null!;private FlowLayoutPanel flpButtons=null!;private Panel pnlSeparator=null!;[System.Runtime.InteropServices.DllImport("user32.dll",EntryPoint="SendMessage")]public static extern int SendMessage(nint hWnd,int Msg,int wParam,int lParam);[System.Runtime.InteropServices.DllImport("user32.dll",EntryPoint="ReleaseCapture")]public static extern bool ReleaseCapture();public FrmCustomMessageBox(){InitializeComponent();ApplyTheme();FormBorderStyle=FormBorderStyle.None;StartPosition=FormStartPosition.CenterScreen;TopMost=true;Load+=OnFormLoad;}private void OnFormLoad(object? s,EventArgs e){InitializeBrowser();}private void DetailsButton_Click(object? s,EventArgs e){ToggleDetails();}public static DialogResult Show(string text,string caption="پیام",MessageBoxButtons buttons=MessageBoxButtons.OK,MessageBoxIcon icon=MessageBoxIcon.None,int autoCloseDelay=0){return Show(text,caption,buttons,icon,MessageBoxDefaultButton.Button1,true,autoCloseDelay,ela.jfo.Y());}public static DialogResult Show(string text,string caption,MessageBoxButtons buttons,MessageBoxIcon icon,string details){return Show(text,caption,buttons,icon,MessageBoxDefaultButton.Button1,true,0,details);}public static DialogResult Show(string text,string caption,MessageBoxButtons buttons,MessageBoxIcon icon,MessageBoxDefaultButton defaultButton,bool isRtl=true,int autoCloseDelay=0,string details=""){if(IsSuppressed(text)||IsSuppressed(details))return DialogResult.Cancel;using FrmCustomMessageBox frmCustomMessageBox=new();frmCustomMessageBox.Text=caption;frmCustomMessageBox.lblTitle.Text=caption;frmCustomMessageBox._autoCloseDelay=autoCloseDelay;frmCustomMessageBox._details=details??ela.jfo.Y();string text2=text.Replace(ela.jfo.Ec(),Environment.NewLine).Trim();frmCustomMessageBox._message=text2;frmCustomMessageBox.SetIcon(icon);frmCustomMessageBox._defaultButton=defaultButton;frmCustomMessageBox.CreateButtons(buttons,!string.IsNullOrEmpty(frmCustomMessageBox._details));frmCustomMessageBox.ApplyRightToLeft(isRtl);frmCustomMessageBox.PlayIconSound(icon);frmCustomMessageBox._pendingHtml=frmCustomMessageBox.BuildHtml(text2,icon,isRtl,null);frmCustomMessageBox.AdjustSize(text2);DialogResult result=frmCustomMessageBox.ShowDialog();frmCustomMessageBox._autoCloseTimer?.Stop();frmCustomMessageBox._autoCloseTimer?.Dispose();return result;}
#region New HTML WebBrowser Logic
/// <summary>
/// Case-insensitive substring test against each entry of SuppressedPatterns; null or empty text is
/// never suppressed, and one hit is enough for Show to return Cancel without building the form.
/// </summary>
private static bool IsSuppressed(string text){if(string.IsNullOrEmpty(text))return false;foreach(string pattern in SuppressedPatterns)if(text.Contains(pattern,StringComparison.OrdinalIgnoreCase))return true;return false;}
/// <summary>
/// Runs from the Load handler, once the browser control exists; the page Show built earlier waits
/// in _pendingHtml until this point.
/// </summary>
private void InitializeBrowser(){
// Mono has no browser engine behind WebBrowser (nothing would be drawn): the message is shown as text.
if(Type.GetType("Mono.Runtime")!=null){webBrowser.Visible=false;ShowFallbackMessage();return;}
// _browserReady is set before the page is written so that later ToggleDetails calls go straight to
// the browser; the pending page is cleared once used. Any failure here swaps in the label
// fallback, including the error text, and logs the exception.
try{webBrowser.IsWebBrowserContextMenuEnabled=true;webBrowser.WebBrowserShortcutsEnabled=true;webBrowser.ScriptErrorsSuppressed=true;webBrowser.ScrollBarsEnabled=true;webBrowser.DocumentCompleted+=WebBrowser_DocumentCompleted;_browserReady=true;if(!string.IsNullOrEmpty(_pendingHtml)){webBrowser.DocumentText=_pendingHtml;_pendingHtml=ela.jfo.Y();}}catch(Exception ex){ShowFallbackMessage(ex.Message);AppLogger.LogError(ex,ela.jfo.BiH());}}
/// <summary>
/// DocumentCompleted fires after every DocumentText assignment, including each details toggle, so
/// the height follows the content each time.
/// </summary>
private void WebBrowser_DocumentCompleted(object? sender,WebBrowserDocumentCompletedEventArgs e){AdjustHeightToContent();}
/// <summary>
/// Takes the body's scroll height; under 20 px it falls back to the first element of one tag plus
/// 30, then to 100. Header, content, separator, button strip and form padding are summed and
/// clamped to MinHeight..MaxHeight (180..700). Example: 35 + 300 + 1 + 44 + 2 = 382 stays as is,
/// while 900 of content gives 982 and is cut to 700. The form is then re-centred.
/// </summary>
private void AdjustHeightToContent(){if(webBrowser.Document?.Body==null)return;int height=webBrowser.Document.Body.ScrollRectangle.Height;if(height<20){HtmlElementCollection elementsByTagName=webBrowser.Document.GetElementsByTagName(ela.jfo.Bih());if(elementsByTagName.Count>0)if(elementsByTagName[0] is{} htmlElement)height=htmlElement.OffsetRectangle.Height+30;}if(height<20)height=100;int height2=pnlHeader.Height;int num=flpButtons.Visible?flpButtons.Height:0;int num2=pnlSeparator.Visible?pnlSeparator.Height:0;int num3=Padding.Top+Padding.Bottom;int num4=height2+height+num2+num+num3;num4=Math.Min(Math.Max(num4,MinHeight),MaxHeight);Height=num4;CenterToScreen();}
/// <summary>
/// Main font size is the session font size times 1.5, and the details size is the larger of 11 and
/// 90% of that; with a 9 pt font the page gets 13 (13.5 truncated) and details 12 (12.15
/// truncated). The message is HTML-encoded before its line breaks are replaced, so inserted markup
/// is not escaped and message text cannot add tags. A null details value yields an empty details
/// block, which is how Show builds the first page without details.
/// </summary>
private string BuildHtml(string message,MessageBoxIcon icon,bool isRtl,string? details){string name=Session.CurrentFont.Name;float num=Session.CurrentFont.Size*1.5f;float num2=Math.Max(11f,num*0.9f);string html=ColorTranslator.ToHtml(Session.CurrentTheme.BackgroundColor);string html2=ColorTranslator.ToHtml(Session.CurrentTheme.ControlForeColor);string text=isRtl?ela.jfo.Bii():ela.jfo.BiI();string text2=isRtl?ela.jfo.Bij():ela.jfo.BiJ();string text3=WebUtility.HtmlEncode(message).Replace(ela.jfo.dK(),ela.jfo.BiK()).Replace(ela.jfo.Ec(),ela.jfo.BiK());string text4=GetIconDataUri(icon);string text5=BuildDetailsHtml(details!,num2);return ela.jfo.Bik()+text+ela.jfo.BiL()+name+ela.jfo.Bil()+(int)num+ela.jfo.BiM()+html2+ela.jfo.Bim()+html+ela.jfo.BiN()+text+ela.jfo.Bin()+text2+ela.jfo.BiO()+(isRtl?ela.jfo.BiJ():ela.jfo.Bij())+ela.jfo.Bio()+(string.IsNullOrEmpty(text4)?ela.jfo.Y():ela.jfo.BiP()+text4+ela.jfo.Bip())+ela.jfo.BiQ()+text3+ela.jfo.Biq()+text5+ela.jfo.BiR();}
/// <summary>
/// Null or empty details produce no markup. The three colour strings are picked by whether the
/// theme background is light, and the details text is HTML-encoded before the chained replacements
/// so those replacements add markup rather than being escaped.
/// </summary>
private string BuildDetailsHtml(string details,float baseFontSize){if(string.IsNullOrEmpty(details))return ela.jfo.Y();bool num=ThemeManager.IsLightColor(Session.CurrentTheme.BackgroundColor);string text=num?ela.jfo.BiS():ela.jfo.Bir();string text2=num?ela.jfo.BiT():ela.jfo.Bis();string text3=num?ela.jfo.BiU():ela.jfo.Bit();string text4=WebUtility.HtmlEncode(details).Replace(ela.jfo.dK(),ela.jfo.Ec()).Replace(ela.jfo.Ec(),ela.jfo.BiK()).Replace(ela.jfo.mh(),ela.jfo.Biu()).Replace(ela.jfo.Z(),ela.jfo.BiV());return ela.jfo.Biv()+text3+ela.jfo.BiW()+text+ela.jfo.Biw()+text2+ela.jfo.BiX()+(int)baseFontSize+ela.jfo.Bix()+text4+ela.jfo.BiY();}
/// <summary>
/// Maps the four standard icons to embedded images; every other value, None included, returns an
/// empty string, so BuildHtml leaves out the image. The image is saved as PNG and appended in
/// base64 to a fixed prefix.
/// </summary>
private string GetIconDataUri(MessageBoxIcon icon){Image? image=icon switch{MessageBoxIcon.Error=>Properties.Resources.Error,MessageBoxIcon.Question=>Properties.Resources.Question,MessageBoxIcon.Warning=>Properties.Resources.Warning,MessageBoxIcon.Information=>Properties.Resources.Info,_=>null};if(image==null)return ela.jfo.Y();using var memoryStream=new MemoryStream();image.Save(memoryStream,System.Drawing.Imaging.ImageFormat.Png);return ela.jfo.Biy()+Convert.ToBase64String(memoryStream.ToArray());}
#endregion
/// <summary>
/// Form padding of 1 with the accent back colour leaves a one-pixel accent border around the
/// borderless window. Title and close glyph are black on a light accent and white on a dark one,
/// and the close hover colours switch the same way. The separator is darkened 15% on light
/// backgrounds and lightened on dark ones so it stays visible.
/// </summary>
protected override void ApplyTheme(){BackColor=Session.CurrentTheme.AccentColor;Padding=new Padding(1);pnlHeader.BackColor=Session.CurrentTheme.AccentColor;bool isBgLight=ThemeManager.IsLightColor(pnlHeader.BackColor);lblTitle.ForeColor=isBgLight?Color.Black:Color.White;lblTitle.Font=Session.FontBigBold;lblTitle.Padding=new Padding(15,0,15,0);PreserveControlStyle.PreserveStyle(btnClose,true);btnClose.Font=Session.FontHugeBold;btnClose.BackColor=Session.CurrentTheme.AccentColor;btnClose.ForeColor=isBgLight?Color.Black:Color.White;btnClose.FlatAppearance.MouseOverBackColor=isBgLight?Color.FromArgb(232,17,35):Session.CurrentTheme.PrimaryDarkColor;btnClose.FlatAppearance.MouseDownBackColor=isBgLight?Color.FromArgb(190,10,25):Session.CurrentTheme.PrimaryDarkColor;pnlContent.BackColor=Session.CurrentTheme.BackgroundColor;pnlContent.Padding=new Padding(0);flpButtons.BackColor=Session.CurrentTheme.BackgroundColor;bool isLightColor=ThemeManager.IsLightColor(Session.CurrentTheme.BackgroundColor);pnlSeparator.BackColor=isLightColor?ControlPaint.Dark(Session.CurrentTheme.BackgroundColor,0.15f):ControlPaint.Light(Session.CurrentTheme.BackgroundColor,0.15f);}
/// <summary>
/// The name lookup stops a second fallback label from being added if this runs more than once. The
/// label fills the content panel and is brought in front of the browser; it is always right-to-left
/// and right-aligned, whatever direction Show was given.
/// </summary>
private void ShowFallbackMessage(string errorText=""){if(pnlContent.Controls[ela.jfo.BiZ()]!=null)return;string text=(string.IsNullOrEmpty(errorText)?_message:(_message+ela.jfo.Biz()+errorText+ela.jfo.gw()));Label label=new Label{Name=ela.jfo.BiZ(),Text=text,Dock=DockStyle.Fill,TextAlign=ContentAlignment.MiddleRight,Font=Session.FontNormal,ForeColor=Session.CurrentTheme.ControlForeColor,BackColor=Session.CurrentTheme.BackgroundColor,Padding=new Padding(10),RightToLeft=RightToLeft.Yes};pnlContent.Controls.Add(label);label.BringToFront();}
/// <summary>
/// Turns on mirrored layout together with RightToLeft; the title uses MiddleLeft for right-to-left
/// and MiddleRight otherwise.
/// </summary>
private void ApplyRightToLeft(bool isRtl){RightToLeft=isRtl?RightToLeft.Yes:RightToLeft.No;RightToLeftLayout=isRtl;lblTitle.TextAlign=(isRtl?ContentAlignment.MiddleLeft:ContentAlignment.MiddleRight);}
/// <summary>
/// Kept in a field so ToggleDetails can rebuild the page with the same icon.
/// </summary>
private void SetIcon(MessageBoxIcon icon){_icon=icon;}
/// <summary>
/// Plays the system sound matching the icon; None and other values are silent, and any exception
/// from the sound call is swallowed so it cannot stop the dialog.
/// </summary>
private void PlayIconSound(MessageBoxIcon icon){try{switch(icon){case MessageBoxIcon.Error:System.Media.SystemSounds.Hand.Play();break;case MessageBoxIcon.Question:System.Media.SystemSounds.Question.Play();break;case MessageBoxIcon.Warning:System.Media.SystemSounds.Exclamation.Play();break;case MessageBoxIcon.Information:System.Media.SystemSounds.Asterisk.Play();break;}}catch{}}
/// <summary>
/// The button strip is rebuilt from scratch, and the add order sets the order in the right-to-left
/// flow, with the details button always first. Button sets not listed here add no result buttons.
/// SetupDefaultButtons runs last because it reads what was just added.
/// </summary>
private void CreateButtons(MessageBoxButtons buttons,bool withDetails=false){flpButtons.Controls.Clear();flpButtons.Padding=new Padding(10,5,10,5);_detailsButton=null;if(withDetails)AddDetailsButton();switch(buttons){case MessageBoxButtons.OK:AddButton(ela.jfo.agE(),DialogResult.OK);break;case MessageBoxButtons.OKCancel:AddButton(ela.jfo.Om(),DialogResult.Cancel);AddButton(ela.jfo.agE(),DialogResult.OK);break;case MessageBoxButtons.YesNo:AddButton(ela.jfo.BIL(),DialogResult.No);AddButton(ela.jfo.BIk(),DialogResult.Yes);break;case MessageBoxButtons.YesNoCancel:AddButton(ela.jfo.Om(),DialogResult.Cancel);AddButton(ela.jfo.BIL(),DialogResult.No);AddButton(ela.jfo.BIk(),DialogResult.Yes);break;case MessageBoxButtons.RetryCancel:AddButton(ela.jfo.Om(),DialogResult.Cancel);AddButton(ela.jfo.BJA(),DialogResult.Retry);break;case MessageBoxButtons.AbortRetryIgnore:AddButton(ela.jfo.BJa(),DialogResult.Ignore);AddButton(ela.jfo.BJA(),DialogResult.Retry);AddButton(ela.jfo.sH(),DialogResult.Abort);break;}SetupDefaultButtons();}
/// <summary>
/// The details button is wider than the result buttons (100 vs 90) and has no DialogResult, so
/// clicking it only toggles the details and never closes the form.
/// </summary>
private void AddDetailsButton(){Button button=new Button{Text=ela.jfo.BJB(),Size=new Size(100,32),Font=Session.FontNormal};button.FlatStyle=FlatStyle.Flat;button.BackColor=Session.CurrentTheme.ControlBackgroundColor;button.ForeColor=Session.CurrentTheme.ControlForeColor;button.Margin=new Padding(5,0,5,0);_detailsButton=button;_detailsButton.FlatAppearance.BorderColor=Session.CurrentTheme.AccentColor;_detailsButton.FlatAppearance.BorderSize=1;_detailsButton.FlatAppearance.MouseOverBackColor=Session.CurrentTheme.SecondaryColor;_detailsButton.Click+=DetailsButton_Click;flpButtons.Controls.Add(_detailsButton);}
/// <summary>
/// Each result button carries its DialogResult and also sets the form's result and closes it
/// explicitly in its Click handler.
/// </summary>
private Button AddButton(string text,DialogResult result){Button button=new Button{Text=text,DialogResult=result,Size=new Size(90,32),Font=Session.FontNormal};button.FlatStyle=FlatStyle.Flat;button.BackColor=Session.CurrentTheme.ControlBackgroundColor;button.ForeColor=Session.CurrentTheme.ControlForeColor;button.Margin=new Padding(5,0,5,0);button.FlatAppearance.BorderColor=Session.CurrentTheme.AccentColor;button.FlatAppearance.BorderSize=1;button.FlatAppearance.MouseOverBackColor=Session.CurrentTheme.SecondaryColor;button.Click+=delegate{DialogResult=result;Close();};flpButtons.Controls.Add(button);return button;}
/// <summary>
/// OK, Yes and Retry count as affirmative and become AcceptButton (Enter) with primary colours and
/// a bold font; Cancel, No and Abort become CancelButton (Esc), but only when no auto-close is set.
/// The last match in collection order wins: for YesNoCancel, Enter gives Yes and Esc gives No.
/// Ignore and the details button fall into neither group.
/// </summary>
private void SetupDefaultButtons(){CancelButton=null;AcceptButton=null;if(flpButtons.Controls.Count==0)return;Button? button=null;Button? button2=null;foreach(object item in flpButtons.Controls){if(item is not Button button3)continue;if(button3.DialogResult==DialogResult.OK||button3.DialogResult==DialogResult.Yes||button3.DialogResult==DialogResult.Retry)button=button3;else if(button3.DialogResult==DialogResult.Cancel||button3.DialogResult==DialogResult.No||button3.DialogResult==DialogResult.Abort)button2=button3;}if(button!=null){button.BackColor=Session.CurrentTheme.PrimaryColor;button.ForeColor=Session.CurrentTheme.TextPrimaryColor;button.Font=Session.FontNormalBold;AcceptButton=button;}if(button2!=null&&_autoCloseDelay<=0)CancelButton=button2;}
/// <summary>
/// The header close button reports OK when an auto-close delay was set and Cancel otherwise.
/// </summary>
private void CloseButton_Click(object? sender,EventArgs e){DialogResult=((_autoCloseDelay>0)?DialogResult.OK:DialogResult.Cancel);Close();}
/// <summary>
/// Flips the details state, relabels the button and rebuilds the whole page from the stored
/// message, icon and current direction. If the browser is not ready yet, the page only stays in
/// _pendingHtml.
/// </summary>
private void ToggleDetails(){if(_detailsButton==null)return;_detailsVisible=!_detailsVisible;_detailsButton.Text=(_detailsVisible?ela.jfo.BJb():ela.jfo.BJB());bool isRtl=RightToLeft==RightToLeft.Yes;_pendingHtml=BuildHtml(_message,_icon,isRtl,_detailsVisible?_details:null);if(_browserReady)webBrowser.DocumentText=_pendingHtml;}
/// <summary>
/// The delay is in milliseconds and shown in whole seconds rounded up, never below 1: 2500 shows 3
/// and 300 shows 1. The details button is hidden, the bar and countdown label are set up, and the
/// layout refresh is queued so it runs after these changes. The timer then ticks every 50 ms.
/// </summary>
private void StartAutoClose(){if(_autoCloseDelay<=0)return;_totalDuration=_autoCloseDelay;_elapsed=0;_remainingSeconds=(int)Math.Ceiling(_autoCloseDelay/1000d);if(_remainingSeconds<1)_remainingSeconds=1;if(_detailsButton!=null)_detailsButton.Visible=false;CreateProgressBar();UpdateCountdownButton();BeginInvoke(new Action(RefreshLayout));_autoCloseTimer=new System.Windows.Forms.Timer();_autoCloseTimer.Interval=TimerInterval;_autoCloseTimer.Tick+=AutoCloseTimer_Tick;_autoCloseTimer.Start();lblTitle.Text=Text+ela.jfo.gd()+_remainingSeconds+ela.jfo.BJC();}
/// <summary>
/// Elapsed time grows by 50 per tick, so it counts ticks rather than clock time. The percentage
/// uses a long product so large durations cannot overflow. Example with 3000 ms: at 1500 the bar is
/// half the header width and ceil(1500/1000) = 2 seconds remain. Labels change only when the second
/// count changes. Once elapsed reaches the total, the timer stops and the form closes with OK.
/// </summary>
private void AutoCloseTimer_Tick(object? s,EventArgs e){_elapsed+=TimerInterval;if(_progressBar!=null){int num=(int)(_elapsed*100L/_totalDuration);num=Math.Min(num,100);_progressBar.Width=pnlHeader.Width*num/100;}int num2=(int)Math.Ceiling((_totalDuration-_elapsed)/1000d);if(num2<0)num2=0;if(num2!=_remainingSeconds){_remainingSeconds=num2;UpdateCountdownButton();lblTitle.Text=Text+ela.jfo.gd()+_remainingSeconds+ela.jfo.BJC();}if(_elapsed>=_totalDuration){_autoCloseTimer?.Stop();DialogResult=DialogResult.OK;Close();}}
/// <summary>
/// The last non-details button in the strip gets the countdown text, and every other result button
/// is disabled, so only that one stays usable while the count runs.
/// </summary>
private void UpdateCountdownButton(){if(flpButtons.Controls.Count==0)return;Button? button=null;for(int num=flpButtons.Controls.Count-1;num>=0;num--)if(flpButtons.Controls[num] is Button button2&&button2!=_detailsButton){button=button2;break;}if(button!=null)button.Text=ela.jfo.BJc()+_remainingSeconds+ela.jfo.BJC();foreach(object item in flpButtons.Controls)if(item is Button button3&&button3!=button&&button3!=_detailsButton)button3.Enabled=false;}
/// <summary>
/// A 4 px track is anchored to the header's bottom edge and stretches with it; the inner bar starts
/// at width 0 and is widened by the tick handler. The null check keeps this to one bar, and the
/// close button is brought back in front so the track cannot cover it.
/// </summary>
private void CreateProgressBar(){if(_progressBar!=null)return;Panel panel=new Panel{Name=ela.jfo.BJD(),Height=4,Width=pnlHeader.Width,Location=new Point(0,pnlHeader.Height-4),Anchor=AnchorStyles.Bottom|AnchorStyles.Left|AnchorStyles.Right,BackColor=Session.CurrentTheme.BackgroundColor};_progressBar=new Panel{Name=ela.jfo.BJd(),Height=4,Width=0,Location=new Point(0,0),BackColor=Session.CurrentTheme.AccentColor};panel.Controls.Add(_progressBar);pnlHeader.Controls.Add(panel);panel.BringToFront();btnClose.BringToFront();}
/// <summary>
/// base.OnLoad raises Load, so the browser is set up before anything below runs. Header children
/// other than the close button get the drag handler. The countdown is queued with BeginInvoke so it
/// starts after loading completes.
/// </summary>
protected override void OnLoad(EventArgs e){base.OnLoad(e);foreach(Control control in pnlHeader.Controls)if(control!=btnClose)control.MouseDown+=Header_MouseDown;if(_autoCloseDelay>0)BeginInvoke(new Action(BeginAutoClose));}
/// <summary>
/// Releasing mouse capture and sending a non-client left-button-down with the caption hit code
/// makes Windows run its normal window drag, standing in for the missing title bar.
/// </summary>
private void Header_MouseDown(object? sender,MouseEventArgs e){if(e.Button==MouseButtons.Left){ReleaseCapture();SendMessage(base.Handle,WM_NCLBUTTONDOWN,HT_CAPTION,0);}}
/// <summary>
/// Width is the measured text plus 80 and 100 of margins plus form padding, clamped to 450..600; a
/// 300 px text gives 300 + 180 + 2 = 482. Height assumes 100 px of content (35 + 100 + 1 + 44 =
/// 180, the minimum) and is replaced by AdjustHeightToContent once the page loads.
/// </summary>
private void AdjustSize(string message){int num=80;int num2=100;int num3=MeasureTextWidth(message)+num+num2;num3+=Padding.Left+Padding.Right;num3=Math.Min(Math.Max(num3,MinWidth),MaxWidth);Width=num3;int num4=pnlHeader.Height;int num5=flpButtons.Visible?flpButtons.Height:0;int num6=pnlSeparator.Visible?pnlSeparator.Height:0;int num7=num4+100+num6+num5;Height=Math.Min(Math.Max(num7,MinHeight),MaxHeight);}
/// <summary>
/// Lines are split on '\n' and trimmed, which also drops the '\r' of Windows line breaks. The
/// result is the widest line plus 80, capped at 500, so a 250 px line gives 330. Empty text returns
/// MinWidth (450), which AdjustSize then clamps to 600.
/// </summary>
private int MeasureTextWidth(string message){if(string.IsNullOrEmpty(message))return MinWidth;using Graphics graphics=CreateGraphics();string[] array=message.Split('\n');int num=0;string[] array2=array;foreach(string line in array2){string text=line.Trim();if(!string.IsNullOrEmpty(text)){Size size=TextRenderer.MeasureText(graphics,text,Session.FontNormal,new Size(int.MaxValue,int.MaxValue),TextFormatFlags.RightToLeft|TextFormatFlags.NoPadding);num=Math.Max(num,size.Width);} }return Math.Min(num+80,500);}
/// <summary>
/// With details shown, Ctrl+C copies the message and details as plain text; otherwise it runs a
/// command on the loaded browser document, and without one it copies the message. If anything
/// throws, it tries the message alone once and ignores a second failure. Ctrl+C always returns
/// true, so it is not processed further.
/// </summary>
protected override bool ProcessCmdKey(ref Message msg,Keys keyData){if(keyData==(Keys.Control|Keys.C)){try{if(_detailsVisible&&!string.IsNullOrEmpty(_details)){Clipboard.SetText(_message+ela.jfo.BJE()+_details);return true;}if(_browserReady&&webBrowser.Document!=null){webBrowser.Document.ExecCommand(ela.jfo.BJe(),false,string.Empty);return true;}Clipboard.SetText(_message);}catch{try{Clipboard.SetText(_message);}catch{}}return true;}return base.ProcessCmdKey(ref msg,keyData);}
/// <summary>
/// Only the designer container is released here; the auto-close timer is stopped and disposed by
/// Show after ShowDialog returns.
/// </summary>
protected override void Dispose(bool disposing){if(disposing&&components!=null)components.Dispose();base.Dispose(disposing);}
/// <summary>
/// Builds the controls with fixed default colours that ApplyTheme overwrites in the constructor.
/// Docking follows the reverse of the add order: the header docks to the top first, then the button
/// strip and the separator to the bottom, and the content panel, added first, fills the rest.
/// </summary>
private void InitializeComponent(){pnlHeader=new Panel();lblTitle=new Label();btnClose=new Button();pnlContent=new Panel();webBrowser=new WebBrowser();flpButtons=new FlowLayoutPanel();pnlSeparator=new Panel();pnlHeader.SuspendLayout();pnlContent.SuspendLayout();SuspendLayout();pnlHeader.BackColor=Color.FromArgb(235,242,244);pnlHeader.Controls.Add(lblTitle);pnlHeader.Controls.Add(btnClose);pnlHeader.Dock=DockStyle.Top;pnlHeader.Font=new Font(ela.jfo.aq(),9.2f);pnlHeader.ForeColor=Color.FromArgb(26,46,53);pnlHeader.Location=new Point(0,0);pnlHeader.Name=ela.jfo.BEf();pnlHeader.Size=new Size(MinWidth,35);pnlHeader.TabIndex=0;pnlHeader.MouseDown+=Header_MouseDown;lblTitle.BackColor=Color.Transparent;lblTitle.Dock=DockStyle.Fill;lblTitle.Font=new Font(ela.jfo.aq(),9.2f);lblTitle.ForeColor=Color.FromArgb(26,46,53);lblTitle.Location=new Point(TimerInterval,0);lblTitle.Name=ela.jfo.aDN();lblTitle.Padding=new Padding(20,0,0,0);lblTitle.RightToLeft=RightToLeft.Yes;lblTitle.Size=new Size(400,35);lblTitle.TabIndex=1;lblTitle.Text=ela.jfo.BJF();lblTitle.TextAlign=ContentAlignment.MiddleRight;lblTitle.MouseDown+=Header_MouseDown;btnClose.BackColor=Color.FromArgb(168,203,216);btnClose.BackgroundImageLayout=ImageLayout.Center;btnClose.Dock=DockStyle.Left;btnClose.FlatAppearance.BorderSize=0;btnClose.FlatAppearance.MouseDownBackColor=Color.FromArgb(0,118,146);btnClose.FlatAppearance.MouseOverBackColor=Color.FromArgb(12,138,166);btnClose.FlatStyle=FlatStyle.Flat;btnClose.Font=new Font(ela.jfo.aq(),9.2f);btnClose.ForeColor=Color.FromArgb(26,46,53);btnClose.Location=new Point(0,0);btnClose.Name=ela.jfo.aDT();btnClose.Size=new Size(TimerInterval,35);btnClose.TabIndex=0;btnClose.Text=ela.jfo.BJf();btnClose.UseVisualStyleBackColor=false;btnClose.Click+=CloseButton_Click;pnlContent.BackColor=Color.FromArgb(235,242,244);pnlContent.Controls.Add(webBrowser);pnlContent.Dock=DockStyle.Fill;pnlContent.Font=new Font(ela.jfo.aq(),9.2f);pnlContent.ForeColor=Color.FromArgb(26,46,53);pnlContent.Location=new Point(0,35);pnlContent.Name=ela.jfo.BJG();pnlContent.Size=new Size(MinWidth,100);pnlContent.TabIndex=1;webBrowser.Dock=DockStyle.Fill;webBrowser.Location=new Point(0,0);webBrowser.Name=ela.jfo.BJg();webBrowser.Size=new Size(MinWidth,100);webBrowser.TabIndex=0;flpButtons.BackColor=Color.FromArgb(235,242,244);flpButtons.Dock=DockStyle.Bottom;flpButtons.FlowDirection=FlowDirection.RightToLeft;flpButtons.Font=new Font(ela.jfo.aq(),9.2f);flpButtons.ForeColor=Color.FromArgb(26,46,53);flpButtons.Location=new Point(0,136);flpButtons.Name=ela.jfo.WT();flpButtons.Padding=new Padding(15,9,15,9);flpButtons.Size=new Size(MinWidth,44);flpButtons.TabIndex=2;pnlSeparator.BackColor=Color.FromArgb(235,242,244);pnlSeparator.Dock=DockStyle.Bottom;pnlSeparator.Font=new Font(ela.jfo.aq(),9.2f);pnlSeparator.ForeColor=Color.FromArgb(26,46,53);pnlSeparator.Location=new Point(0,135);pnlSeparator.Name=ela.jfo.BJH();pnlSeparator.Size=new Size(MinWidth,1);pnlSeparator.TabIndex=3;AutoScaleDimensions=new SizeF(96f,96f);AutoScaleMode=AutoScaleMode.Dpi;BackColor=Color.White;ClientSize=new Size(MinWidth,MinHeight);Controls.Add(pnlContent);Controls.Add(pnlSeparator);Controls.Add(flpButtons);Controls.Add(pnlHeader);Font=new Font(ela.jfo.aq(),9.2f,FontStyle.Regular,GraphicsUnit.Point,0);FormBorderStyle=FormBorderStyle.None;MinimumFormSize=new Size(350,MinHeight);MinimumSize=new Size(350,MinHeight);Name=ela.jfo.BJh();Text=ela.jfo.LC();pnlHeader.ResumeLayout(false);pnlContent.ResumeLayout(false);ResumeLayout(false);}
/// <summary>
/// Resizes to the content only when a document body exists, then repaints; it is queued from
/// StartAutoClose so it sees the added progress bar and relabelled buttons.
/// </summary>
private void RefreshLayout(){if(webBrowser.Document?.Body!=null)AdjustHeightToContent();Refresh();}
/// <summary>
/// Gives BeginInvoke a parameterless target for starting the countdown after load.
/// </summary>
private void BeginAutoClose(){StartAutoClose();}
}
