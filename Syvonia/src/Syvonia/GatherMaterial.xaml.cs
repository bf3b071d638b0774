/*
 * Runs a material-gathering editor window built around the RichTextBox richMain, with combo boxes
 * for font family, size and colour fed by FontFamilySource, FontSizeSource and FontColorSource.
 * OnLoaded picks default combo values. The selection-changed handlers restyle text that is already
 * selected. OnTextChanged restyles newly typed characters to the current combo values while
 * nothing is selected. The isopen field is raised while a file is loaded into richMain, so the
 * load is not restyled. Files are opened and saved as plain text or RTF, decided by extension, and
 * the remaining handlers drive custom title-bar buttons, hover effects and window opacity.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Microsoft.Win32;
using Command;

/// GatherMaterial
///功能:素材采集窗体主窗体


namespace Syvonia
{
    /// <summary>
    /// GatherMaterial.xaml 的交互逻辑
    /// </summary>
    public partial class GatherMaterial
    {
        //是否正在打开文件
        private bool isopen;

        //右键数据绑定对象
        ViewModel.WpfTabletViewModel Model = new ViewModel.WpfTabletViewModel();

        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="model">视图模型对象</param>
        public GatherMaterial(ViewModel.WpfTabletViewModel model)
        {
            // InitializeComponent must run first, because it creates richMain and ComboBoxFontSize
            // before their events are subscribed. The caller's view model then replaces the
            // default one from the field initializer, for both DataContext and Model.
            InitializeComponent();
            this.DataContext=model;
            // The same TextChanged, font-size and Loaded handlers as the parameterless constructor.
            Model = model;
            richMain.TextChanged += OnTextChanged;
            ComboBoxFontSize.SelectionChanged += ComboBoxFontSize_SelectionChanged;
            this.Loaded += OnLoaded;
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        public GatherMaterial()
        {
            // Uses the view model created by the Model field initializer as DataContext.
            InitializeComponent();
            this.DataContext = Model;
            richMain.TextChanged += OnTextChanged;
            ComboBoxFontSize.SelectionChanged += ComboBoxFontSize_SelectionChanged;
            this.Loaded += OnLoaded;
        } 
        #endregion

        /// <summary>
        /// 打开文本
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Item_Open_Click(object sender,RoutedEventArgs e)
        {
            // Shows a file dialog and loads the chosen file into richMain, replacing the whole
            // document.
            OpenFileDialog openFileDialog=new OpenFileDialog(); //创建一个OpenFileDialog对象
            openFileDialog.FileName="";
            openFileDialog.DefaultExt=".rtf";
            openFileDialog.Filter="txt文件(.txt)|*.txt|rtf文件(.rtf)|*.rtf|doc文件(.doc)|*.doc";
            Stream myStream=null;
            // ShowDialog returns a nullable bool, and only a confirmed choice (true) continues.
            if(openFileDialog.ShowDialog().Value) 
            {
                try {
                    // The stream from OpenFile is only compared to null and closed at the end,
                    // while the content is read through a separate FileStream below.
                    if((myStream=openFileDialog.OpenFile())!=null) 
                    {

                        // Raised before Load, so that OnTextChanged ignores the text changes the
                        // load makes and the file keeps its own formatting.
                        isopen=true;
                        if(File.Exists(openFileDialog.FileName))
                        {
                            Stream iostream=new FileStream(openFileDialog.FileName,FileMode.Open,FileAccess.Read);
                            StreamReader reader=new StreamReader(iostream,Encoding.UTF8);
                            using(iostream) {
                                // The range spans the entire document, so Load replaces all
                                // existing content.
                                TextRange textRange=new TextRange(richMain.Document.ContentStart,richMain.Document.ContentEnd);
                                // Looks at the last four characters of the path: "notes.txt" gives
                                // ".txt" and loads as plain text, while "a.rtf" or "b.doc" gives
                                // ".rtf" or ".doc" and goes through the RTF parser.
                                if(!openFileDialog.FileName.Substring(openFileDialog.FileName.Length-4,4).Contains(".txt")) 
                                {
                                    textRange.Load(iostream,DataFormats.Rtf);
                                } 
                                else 
                                {
                                    textRange.Load(iostream,DataFormats.Text);
                                }

                                // Cleared once loading succeeds, so typed text is restyled again;
                                // the catch below clears it on failure.
                                isopen=false;
                            }
                            reader.Dispose();
                            reader.Close();
                            iostream.Dispose();
                            iostream.Close();
                        }
                        myStream.Dispose();
                        myStream.Close();
                    }
                } catch(Exception ex) 
                {
                    // Clears the flag here as well, so a failed load does not leave OnTextChanged
                    // switched off.
                    isopen=false;
                    if(myStream!=null) myStream.Close();
                    MessageBox.Show("错误: 无法从磁盘读取文件。原始错误: "+ex.Message);
                }
            }
        }

        /// <summary>
        /// Asks for a target path and writes the document there. Any exception from the dialog or
        /// SaveFile is shown in full, and the success message appears only after SaveFile returns.
        /// </summary>
        private void Item_Save_Click(object sender,RoutedEventArgs e)
        {
            SaveFileDialog fileDialog=new SaveFileDialog();
            fileDialog.Filter="txt文件(.txt)|*.txt|rtf文件(.rtf)|*.rtf|doc文件(.doc)|*.doc";
            try 
            {
                if(fileDialog.ShowDialog().Value) 
                {
                    SaveFile(fileDialog.FileName);
                    MessageBox.Show("保存成功");
                }
            } catch(Exception ex) 
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// FileMode.Create makes a new file or truncates an existing one. The format follows the
        /// same four-character extension rule as opening: ".txt" is saved as plain text, and
        /// anything else, ".doc" included, is saved as RTF.
        /// </summary>
        private void SaveFile(string path)
        {
            FileStream fileStream=new FileStream(path,FileMode.Create);
            TextRange textRange=new TextRange(richMain.Document.ContentStart,richMain.Document.ContentEnd);
            if(!path.Substring(path.Length-4,4).Contains(".txt")) 
            {
                textRange.Save(fileStream,DataFormats.Rtf);
            } 
            else {
                textRange.Save(fileStream,DataFormats.Text);
            }
            fileStream.Close();
        }

        /// <summary>
        /// Window的Loaded事件，用于初始化各控件的值
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Loaded(object sender,RoutedEventArgs e)
        {
            // Delegates to OnLoaded, the same routine both constructors subscribe to Loaded.
            this.OnLoaded(sender,e);
        }

        /// <summary>
        /// 字体大小下拉框的事件，用于改变富文本框的字体大小
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ComboBoxFontSize_SelectionChanged(object sender,SelectionChangedEventArgs e)
        {
            // A size picked with an empty selection changes no existing text; OnTextChanged
            // applies it to characters typed afterwards.
            if(!richMain.Selection.IsEmpty) 
            {
                richMain.Selection.ApplyPropertyValue(Control.FontSizeProperty,ComboBoxFontSize.SelectedValue);
             
            }
            // Returns focus to the editor after the combo box took it, so typing can resume at the
            // caret.
            richMain.Focus();
        }

        /// <summary>
        /// 字体下拉框的事件，用于改变富文本框的字体
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ComboBoxFontFamily_SelectionChanged(object sender,SelectionChangedEventArgs e)
        {
            if(!richMain.Selection.IsEmpty) 
            {
                TextRange textRange=new TextRange(richMain.Selection.Start,richMain.Selection.End);
                // The combo box holds System.Drawing font families, so only the family's name is
                // passed on to the WPF text range.
                string changecontent=(ComboBoxFontFamily.SelectedValue as System.Drawing.FontFamily).Name.ToString();
                textRange.ApplyPropertyValue(Control.FontFamilyProperty,changecontent);
            }
        }

        /// <summary>
        /// 字体颜色下拉框的事件，用于改变富文本框的字体颜色
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ComboBoxFontColor_SelectionChanged(object sender,SelectionChangedEventArgs e)
        {
            // As with the font size, an empty selection leaves existing text alone, and the colour
            // reaches new text through OnTextChanged.
            if(!richMain.Selection.IsEmpty) 
            {
                TextRange textRange=new TextRange(richMain.Selection.Start,richMain.Selection.End);
                // Entries are colour names from FontColorSource, so BrushConverter parses them
                // back, for example "Red" into the predefined red brush.
                Brush changecontent=(Brush)new BrushConverter().ConvertFromString(ComboBoxFontColor.SelectedValue.ToString());
                textRange.ApplyPropertyValue(Control.ForegroundProperty,changecontent);
            }
        }

        /// <summary>
        /// Window的Loaded事件，用于初始化各控件的值
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnLoaded(object sender,RoutedEventArgs e)
        {
            // If no family named 宋体 is installed, the first installed family is selected.
            ComboBoxFontFamily.SelectedValue=(ComboBoxFontFamily.ItemsSource as FontFamilySource).FirstOrDefault(p => p.Name=="宋体")??(ComboBoxFontFamily.ItemsSource as FontFamilySource).FirstOrDefault();
            // 12.0 formats as "12", so this picks the size 12 entry from FontSizeSource.
            ComboBoxFontSize.SelectedValue=(ComboBoxFontSize.ItemsSource as FontSizeSource).FirstOrDefault(p => p.ToString()=="12");
            // Selects the eighth name in FontColorSource, in the order the reflection call
            // returned the Brushes properties.
            ComboBoxFontColor.SelectedIndex = 7;
        }

        /// <summary>
        /// 富文本框内容被改变的事件，用于限定改变之前的区域字体不受部分字体设置下拉框的影响
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnTextChanged(object sender,TextChangedEventArgs e)
        {
            // Acts only while typing: a non-empty selection or a running file load skips all
            // restyling.
            if(richMain.Selection.IsEmpty&&!isopen) 
            {
                foreach(TextChange change in e.Changes) 
                {
                    // Each change's Offset counts symbols from the start of the document, so every
                    // walk starts at ContentStart.
                    TextPointer pointer=richMain.Document.ContentStart;
                    // Visits each added symbol in turn: with Offset 5 and AddedLength 2, positions
                    // 6 and 7 are examined, each lying just past one new symbol.
                    for(int i=0;i<change.AddedLength;i++) 
                    {
                        TextPointer untilPointer=pointer.GetPositionAtOffset(change.Offset+i+1);
                        TextPointerContext runTypeContext=untilPointer.GetPointerContext(LogicalDirection.Backward);
                        // When the symbol just behind is an element start, a new element such as a
                        // fresh Run was inserted, and its properties are set directly.
                        if(runTypeContext==TextPointerContext.ElementStart) 
                        {
                            DependencyObject obj=untilPointer.GetAdjacentElement(LogicalDirection.Backward);
                            if(obj.GetType()==typeof(Run)) 
                            {
                                Run run=(obj as Run);
                                // SelectedValue is boxed as a double because FontSizeSource holds
                                // doubles, so the cast succeeds while a size is selected.
                                run.FontSize=(double)ComboBoxFontSize.SelectedValue;

                                // Converts the System.Drawing family held by the combo box into a
                                // WPF FontFamily through its name.
                                System.Windows.Media.FontFamily ff=new System.Windows.Media.FontFamily((ComboBoxFontFamily.SelectedValue as System.Drawing.FontFamily).Name);
                                
                                run.FontFamily=ff;
                                run.Foreground=(Brush)new BrushConverter().ConvertFromString(ComboBoxFontColor.SelectedValue.ToString());
                            }
                        } 
                        else if(runTypeContext==TextPointerContext.Text) 
                        {
                            // For ordinary text, the Run containing the new character is compared
                            // with the current combo values.
                            if(null!=untilPointer.Parent) 
                            {
                                if(untilPointer.Parent is Run) 
                                {
                                    Run run=(untilPointer.Parent as Run);  
                                    
                                    if(run.FontSize!=(double)ComboBoxFontSize.SelectedValue) 
                                    {
                                        // Selects the one character just typed, from untilPointer
                                        // back one insertion position, and applies the size to it.
                                        // It then collapses the selection at untilPointer, so the
                                        // caret stays after the character and the empty-selection
                                        // check still holds for later typing.
                                        richMain.Selection.Select(untilPointer,untilPointer.GetNextInsertionPosition(LogicalDirection.Backward));
                                        richMain.Selection.ApplyPropertyValue(Control.FontSizeProperty,ComboBoxFontSize.SelectedValue);
                                        richMain.Selection.Select(untilPointer,untilPointer);
                                    }

                                    // Built fresh on each pass from the current combo values, for
                                    // the family and colour checks below.
                                    Brush bc=(Brush)new BrushConverter().ConvertFromString(ComboBoxFontColor.SelectedValue.ToString());
                                    System.Windows.Media.FontFamily ff=new System.Windows.Media.FontFamily((ComboBoxFontFamily.SelectedValue as System.Drawing.FontFamily).Name);
                                    
                                    // Family and colour use the same select, apply and collapse
                                    // sequence, each guarded by its own comparison.
                                    if(run.FontFamily!=ff) 
                                    {
                                        richMain.Selection.Select(untilPointer,untilPointer.GetNextInsertionPosition(LogicalDirection.Backward));
                                        richMain.Selection.ApplyPropertyValue(Control.FontFamilyProperty,ff);
                                        richMain.Selection.Select(untilPointer,untilPointer);
                                    }

                                    if(run.Foreground!=bc) 
                                    {
                                        richMain.Selection.Select(untilPointer,untilPointer.GetNextInsertionPosition(LogicalDirection.Backward));
                                        richMain.Selection.ApplyPropertyValue(Control.ForegroundProperty,bc);
                                        richMain.Selection.Select(untilPointer,untilPointer);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 标题栏鼠标左键按下
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void StackPanel_MouseLeftButtonDown_1(object sender,MouseButtonEventArgs e)
        {
            // DragMove needs the left button to be down, which this MouseLeftButtonDown handler
            // guarantees. It lets the window be dragged by its custom title bar.
            DragMove();
        }

        /// <summary>
        /// 鼠标进入
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void But_MouseEnter(object sender,MouseEventArgs e)
        {
            // Paints the hovered button with a vertical gradient from the configured theme colour
            // at the top to fully transparent white at the bottom, then runs the enlarge effect on
            // its RenderTransform. Any failure is logged with the combined GetCpuID and
            // GetMacAddress results, the message, the failing method and the handler name, and is
            // not rethrown.
            try{ 
                // If the sender is not a Border, border is null and the next property assignment
                // throws, which the catch logs.
                var border=sender as Border;
                LinearGradientBrush linearGradientBrush=new LinearGradientBrush();
                linearGradientBrush.EndPoint=new Point(0.5,1);
                linearGradientBrush.StartPoint=new Point(0.5,0);
                GradientStop gradientStop1=new GradientStop(PublicMethod.ToColor(SyvoNiaConfiguration._SbackgroundThemeColour),0);
                linearGradientBrush.GradientStops.Add(gradientStop1);
                GradientStop gradientStop2=new GradientStop(PublicMethod.ToColor("#00FFFFFF"),1);
                linearGradientBrush.GradientStops.Add(gradientStop2);
                border.Background=linearGradientBrush;
                PublicInformation.Effects.Amplify01_12(border.RenderTransform,SyvoNiaConfiguration._ButtonEffects);
            } catch(Exception msg){ PublicMethod.u.ErrorLog(PublicMethod.com.GetCpuID()+PublicMethod.com.GetMacAddress(),msg.Message.ToString(),msg.TargetSite.ToString(),"But_MouseEnter"); }
           
        }

        /// <summary>
        /// 鼠标移出
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void But_MouseLeave(object sender,MouseEventArgs e)
        {
            try{
            var border=sender as Border;

            // Resets the background when the pointer leaves and runs the shrinking counterpart of
            // the hover effect, logging failures the same way.
            border.Background=new SolidColorBrush(PublicMethod.ToColor("00FFFFFF"));
            PublicInformation.Effects.Lessen12_01(border.RenderTransform,SyvoNiaConfiguration._ButtonEffects);
            } catch(Exception msg){ PublicMethod.u.ErrorLog(PublicMethod.com.GetCpuID()+PublicMethod.com.GetMacAddress(),msg.Message.ToString(),msg.TargetSite.ToString(),"But_MouseLeave"); }
        }

        /// <summary>
        /// 鼠标进入
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButEsc_MouseEnter(object sender,MouseEventArgs e)
        {
            try{ 
                var border=sender as Border;
                LinearGradientBrush linearGradientBrush=new LinearGradientBrush();
                linearGradientBrush.EndPoint=new Point(0.5,1);
                linearGradientBrush.StartPoint=new Point(0.5,0);
                // Same hover gradient as But_MouseEnter, except it starts from opaque red instead
                // of the theme colour.
                GradientStop gradientStop1=new GradientStop(PublicMethod.ToColor("#FFFF0000"),0);
                linearGradientBrush.GradientStops.Add(gradientStop1);
                GradientStop gradientStop2=new GradientStop(PublicMethod.ToColor("#00FFFFFF"),1);
                linearGradientBrush.GradientStops.Add(gradientStop2);
                border.Background=linearGradientBrush;
                PublicInformation.Effects.Amplify01_12(border.RenderTransform,SyvoNiaConfiguration._ButtonEffects);
            } catch(Exception msg){ PublicMethod.u.ErrorLog(PublicMethod.com.GetCpuID()+PublicMethod.com.GetMacAddress(),msg.Message.ToString(),msg.TargetSite.ToString(),"ButEsc_MouseEnter"); }
           
        }

        /// <summary>
        /// 最小化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MixWindow_MouseLeftButtonDown(object sender,MouseButtonEventArgs e)
        {
            // Minimizes the window from the custom title-bar button.
            WindowState=WindowState.Minimized;
        }

        private void TextBlock_MouseDown_1(object sender,MouseButtonEventArgs e)
        {
            // Toggles between maximized and normal size on each click.
            if(WindowState==WindowState.Maximized) 
            {
                WindowState=WindowState.Normal;
            } else {
                WindowState=WindowState.Maximized;
            }
        }

        /// <summary>
        /// 关闭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextBlock_MouseLeftButtonDown_1(object sender,MouseButtonEventArgs e)
        {
            // Closes the window; unsaved editor content is not saved first.
            this.Close();
        }

        private void GatherMaterial1_Deactivated(object sender,EventArgs e)
        {
            // Dims the window to half opacity while another window is active.
            this.Opacity=0.5;
        }

        private void GatherMaterial1_Activated(object sender,EventArgs e)
        {
            // Restores full opacity when the window is activated again.
            this.Opacity=1;
        }


    }
}
