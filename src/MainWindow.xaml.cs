/*
 * Works out the limit deviations of a hole and a shaft for a basic size and two tolerance zones,
 * sorts the pair into a fit type and draws both zones to scale. A size edit runs SizeTextChanged,
 * which finds the size rows in the Data tables, switches back to hole basis, refills the zone
 * lists and recalculates. HoleChanged and ShaftChanged split a zone name with FenliIT, then use
 * Kpiancha or Zpiancha to look up the standard tolerance and fundamental deviation and fill
 * Ksc/Kxc or Zsc/Zxc. GongChaTu turns those four values into positions on Rec and into fit texts.
 * Every step stores an error code in GerrN, KerrN or ZerrN, and ErrChuli shows the drawing only
 * while all three are zero.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Text.RegularExpressions;          // 正则表达式
using System.Reflection;
using System.Globalization;                    // CultureInfo
using System.Resources;
using System.Windows.Input;                    // TextCompositionEventArgs
using System.Windows.Controls;                 // TextBlock, Label相关



namespace ToleranceFit
{
public partial class MainWindow : Window
{
    private ToleranceItem Kit;                                          // 孔的标准公差处理类
    private ToleranceItem Zit;                                          // 轴的标准公差处理类
    private double JBChicun;                                            // 基本尺寸
    /// <summary>
    /// These hold table values until Kpiancha or Zpiancha divides them by 1000. GongChaTu and its
    /// fit test read the divided values.
    /// </summary>
    private double Ksc, Kxc, Zsc, Zxc;                                  // 孔和轴的最大（小）极限偏差
    private int gcChicunID;                                             // 国标公差表的尺寸段的ID
    private int pcChicunID;                                             // 国标偏差表的尺寸段的ID
    /// <summary>
    /// Each code is 0 for valid input. Nonzero codes are 1 for a size that will not parse, 2 for a
    /// zone not found, 3 for a table cell without a value, 4 for empty input and 6 for a size above
    /// 10000.
    /// </summary>
    private int GerrN,KerrN,ZerrN;                                      // 异常处理的序号


     /// <summary>
     /// The drawing canvas takes this object as its DataContext, so GongChaTu only updates its
     /// positions and heights.
     /// </summary>
     private readonly Rectangle Rec = new Rectangle();                  // 放入公差图DataContext的新的实体

    public MainWindow()
    {
      InitializeComponent();
    }

    private void Window_Loaded(object sender, RoutedEventArgs e)
    {
      RadHole.IsChecked=true;
      CanTuli.DataContext = Rec;                                        // 公差图放入实体
      TxtSize.Text = "100";                                             // 缺省孔基本尺寸
      // Appends the four-part assembly version to the window title.
      Title =Title+ "   v" + Assembly.GetExecutingAssembly().GetName().Version.ToString();
    }
  
#region 菜单中各项变换
    // 切换菜单栏中的语言
    private void MenuItem_Click(object sender, RoutedEventArgs e)
    {
      MenuItem m =sender as MenuItem;
      // A name other than these three leaves App.Culture unchanged, but UpdateCulture and the
      // recalculation still run.
      switch (m.Name)
      {
        case "hdSimplified" : App.Culture = "zh-CN"; break;             // 简体中文
        case "hdTraditional": App.Culture = "zh-TW"; break;             // 繁体中文
        case "hdEnglish"    : App.Culture = "en-US"; break;             // 英文
      }
      App.UpdateCulture();
      // Recalculates everything so that fit and error texts, which are read through StrRes, come
      // back in the new language.
      SizeTextChanged();
    }

    // 切换孔与轴基准制
    private void RadSysFits_Checked(object sender, RoutedEventArgs e)
    {
      RadioButton r = (RadioButton)sender;
      switch (r.Name)
      {
        // Both bases refill the base list with JZlist and then build the mating list from the
        // current base zone. Hole basis lists shafts for Kit.name, and shaft basis lists holes for
        // Zit.name.
        case "RadHole" : case "RadShaft":
          ComHole.Visibility = Visibility.Visible;                      // hole公差带组合框显示
          ComShaft.Visibility = Visibility.Visible;                     // shaft公差带组合框显示
          JZlist();
          if (r.Name == "RadHole") ZhouList();
          else if (r.Name == "RadShaft") KongList();
          break;
        // Custom mode only hides the two combo boxes. Nothing is recalculated here, so the last
        // deviations and drawing stay as they are.
        case "RadCustom":                                               // 手工组合公差
          ComHole.Visibility = Visibility.Hidden;                       // hole公差带组合框隐藏
          ComShaft.Visibility = Visibility.Hidden;                      // shaft公差带组合框隐藏
          break;
      }
    }
    private void JZlist()                                               // 装载基准件
    {
      // Hole basis offers H6 to H12 and preselects index 1, which is H7. Shaft basis offers h5 to
      // h12 and preselects h6.
      if (RadHole.IsChecked==true)   {
        ComHole.Items.Clear();
        for (int i = 6; i <= 12; i++) ComHole.Items.Add(string.Format("H{0}", i));
        ComHole.SelectedIndex = 1;
      }
      else if (RadShaft.IsChecked==true) {
        ComShaft.Items.Clear();
        for (int i = 5; i <= 12; i++) ComShaft.Items.Add(string.Format("h{0}", i));
        ComShaft.SelectedIndex = 1;
      }
    }
    // 菜单栏中切换窗体置顶
    private void HdTopmost_Click(object sender, RoutedEventArgs e)
    {
      // MenuItem.IsChecked is a plain bool, so it is copied straight to Topmost on each click.
      Topmost = hdTopmost.IsChecked;
    }
#endregion 菜单中各项变换

#region 公差带变动
    // 孔公差下拉表选择变动
    private void PART_EditableTextBox_TextChanged(object sender, TextChangedEventArgs e)
    {
      TextBox t=(TextBox)sender;
      // If a '*' appears after the first character, the last character is dropped, so the list
      // entry 'g6*' is stored in Kit as 'g6'.
      Kit.name =(t.Text.LastIndexOf("*")>0)?t.Text.Remove(t.Text.Length- 1):t.Text;       // 去掉末尾*标记，以防影响整数计算
      LabHole.Content = "";
      // KerrN keeps the hole result so ErrChuli can combine it with the size and shaft codes. The
      // shaft list refresh and the drawing run only when it is 0.
      KerrN = HoleChanged();                                                              // 输入异常处理
      if (KerrN == 0)
      {
        if (RadHole.IsChecked==true) ZhouList();                                          // 只在基孔制时变化轴公差带表
        GongChaTu();
      }
      ErrChuli();                                                                         // 显示输入异常
    }
    // 轴公差下拉表选择变动
    private void PART_EditableTextBox_TextChanged_1(object sender, TextChangedEventArgs e)
    {
    TextBox t=(TextBox)sender;
      Zit.name =(t.Text.LastIndexOf("*")>0)?t.Text.Remove(t.Text.Length- 1):t.Text;       // 去掉末尾*标记，以防影响整数计算
      LabShaft.Content = "";
      ZerrN=ShaftChanged();                                                               // 输入异常处理
      if ( ZerrN== 0)
      {
        // In shaft basis a valid shaft refills the hole list before the drawing is updated,
        // mirroring the hole handler.
        if(RadShaft.IsChecked==true) KongList();
        GongChaTu();
      }
      ErrChuli();                                                                         // 显示输入异常
    }

    // 根据所选孔的公差带更新轴的组合公差带表
    private void ZhouList()
    {
      ComShaft.Items.Clear();
      // Kit.name picks the shafts offered with each H zone, and any other name leaves the list
      // empty. SelectedIndex sets the default; for H7, index 1 gives 'g6*'.
      switch (Kit.name)
      {
        case "H6":
          ComShaft.Items.Add("f5");
          ComShaft.Items.Add("g5");
          ComShaft.Items.Add("h5");
          ComShaft.Items.Add("js5");
          ComShaft.Items.Add("k5");
          ComShaft.Items.Add("m5");
          ComShaft.Items.Add("n5");
          ComShaft.Items.Add("p5");
          ComShaft.Items.Add("r5");
          ComShaft.Items.Add("s5");
          ComShaft.Items.Add("t5");
          ComShaft.SelectedIndex = 0;
          break;
        case "H7":
          ComShaft.Items.Add("f6");
          ComShaft.Items.Add("g6*");
          ComShaft.Items.Add("h6*");
          ComShaft.Items.Add("js6");
          ComShaft.Items.Add("k6*");
          ComShaft.Items.Add("m6");
          ComShaft.Items.Add("n6*");
          ComShaft.Items.Add("p6*");
          ComShaft.Items.Add("r6");
          ComShaft.Items.Add("s6*");
          ComShaft.Items.Add("t6");
          ComShaft.Items.Add("u6*");
          ComShaft.Items.Add("v6");
          ComShaft.Items.Add("x6");
          ComShaft.Items.Add("y6");
          ComShaft.Items.Add("z6");
          ComShaft.SelectedIndex = 1;
          break;
        case "H8":
          ComShaft.Items.Add("e7");
          ComShaft.Items.Add("f7*");
          ComShaft.Items.Add("g7");
          ComShaft.Items.Add("h7*");
          ComShaft.Items.Add("js7");
          ComShaft.Items.Add("k7");
          ComShaft.Items.Add("m7");
          ComShaft.Items.Add("n7");
          ComShaft.Items.Add("p7");
          ComShaft.Items.Add("r7");
          ComShaft.Items.Add("s7");
          ComShaft.Items.Add("t7");
          ComShaft.Items.Add("u7");
          ComShaft.Items.Add("d8");
          ComShaft.Items.Add("e8");
          ComShaft.Items.Add("f8");
          ComShaft.Items.Add("h8");
          ComShaft.SelectedIndex = 1;
          break;
        case "H9":
          ComShaft.Items.Add("c9");
          ComShaft.Items.Add("d9*");
          ComShaft.Items.Add("e9");
          ComShaft.Items.Add("f9");
          ComShaft.Items.Add("h9*");
          ComShaft.SelectedIndex = 1;
          break;
        case "H10":
          ComShaft.Items.Add("c10");
          ComShaft.Items.Add("d10");
          ComShaft.Items.Add("h10");
          ComShaft.SelectedIndex = 0;
          break;
        case "H11":
          ComShaft.Items.Add("a11");
          ComShaft.Items.Add("b11");
          ComShaft.Items.Add("c11*");
          ComShaft.Items.Add("d11");
          ComShaft.Items.Add("h11*");
          ComShaft.SelectedIndex = 2;
          break;
        case "H12":
          ComShaft.Items.Add("b12");
          ComShaft.Items.Add("h12");
          ComShaft.SelectedIndex = 0;
          break;
      }
    }
    // 根据所选轴的公差带更新孔的组合公差带表
    private void KongList()
    {
      ComHole.Items.Clear();
      // Zit.name picks the holes offered with each h zone, and any other name leaves the list
      // empty. For h11, index 2 gives 'C11*'.
      switch (Zit.name)
      {
        case "h5":
          ComHole.Items.Add("F6");
          ComHole.Items.Add("G6");
          ComHole.Items.Add("H6");
          ComHole.Items.Add("JS6");
          ComHole.Items.Add("K6");
          ComHole.Items.Add("M6");
          ComHole.Items.Add("N6");
          ComHole.Items.Add("P6");
          ComHole.Items.Add("R6");
          ComHole.Items.Add("S6");
          ComHole.Items.Add("T6");
          ComHole.SelectedIndex = 0;
          break;
        case "h6":
          ComHole.Items.Add("F7");
          ComHole.Items.Add("G7*");
          ComHole.Items.Add("H7*");
          ComHole.Items.Add("JS7");
          ComHole.Items.Add("K7*");
          ComHole.Items.Add("M7");
          ComHole.Items.Add("N7*");
          ComHole.Items.Add("P7*");
          ComHole.Items.Add("R7");
          ComHole.Items.Add("S7*");
          ComHole.Items.Add("T7");
          ComHole.Items.Add("U7*");
          ComHole.SelectedIndex = 1;
          break;
        case "h7":
          ComHole.Items.Add("E8");
          ComHole.Items.Add("F8*");
          ComHole.Items.Add("H8*");
          ComHole.Items.Add("JS8");
          ComHole.Items.Add("K8");
          ComHole.Items.Add("M8");
          ComHole.Items.Add("N8");
          ComHole.SelectedIndex = 1;
          break;
        case "h8":
          ComHole.Items.Add("D8");
          ComHole.Items.Add("E8");
          ComHole.Items.Add("F8");
          ComHole.Items.Add("H8");
          ComHole.SelectedIndex = 2;
          break;
        case "h9":
          ComHole.Items.Add("D9*");
          ComHole.Items.Add("E9");
          ComHole.Items.Add("F9");
          ComHole.Items.Add("H9*");
          ComHole.SelectedIndex = 0;
          break;
        case "h10":
          ComHole.Items.Add("D10");
          ComHole.Items.Add("H10");
          ComHole.SelectedIndex = 0;
          break;
        case "h11":
          ComHole.Items.Add("A11");
          ComHole.Items.Add("B11");
          ComHole.Items.Add("C11*");
          ComHole.Items.Add("D11");
          ComHole.Items.Add("H11*");
          ComHole.SelectedIndex = 2;
          break;
        case "h12":
          ComHole.Items.Add("B12");
          ComHole.Items.Add("H12");
          ComHole.SelectedIndex = 0;
          break;
      }
    }

    // 孔的公差带标识的字母和数字的分割函数
    private int FenliIT(ref ToleranceItem it)
    {
      // Splits at the first digit, so 'js6' gives Letter 'js' and Grade '6'. Grade goes through
      // Int16, so '07' becomes '7'. Returns 4 when the name or the grade is empty. Returns 2 when
      // the letter part is empty, the grade exceeds 18, or the tail is not a whole number, as in
      // 'H7a'.
      it.Letter = it.Grade = "";
      if (it.name==null ||it.name=="") return 4;               // 公差代号为空错误
      int l=it.name.Length;
      try
      {
        // The first position where the rest of the text starts with a digit ends the letter part.
        // A tail above 32767 overflows Int16 and also lands in the catch.
        for (int i = 0; i < l; i++)
        {
          string kk = it.name.Substring(i);
          if (Regex.IsMatch(kk, "^[\\d]"))                    // 以数字开头，判定标识代码结束（分割出数字）
          {
            // Letters keep their case. Kpiancha compares them with 'JS' and Zpiancha with 'js'.
            it.Letter = it.name.Substring(0, i);              // 公差等级之前的字符
            it.Grade = Convert.ToInt16(kk).ToString();        // 公差等级之后的字符
            break;
          }
        }
      }
      catch { return 2; }

      if (it.Grade==null || it.Grade == "") return 4;         // 无尺寸等级错误
      else if (it.Letter == null || it.Letter=="" || Convert.ToInt16(it.Grade) > 18) return 2;   // 公差带与尺寸等级超标错误
      else return 0;
    }

    // 选择变动孔的公差代号时做公差计算
    private int HoleChanged()
    {
      // 识别输入，并分离成公差带标识的字母和数字的分量
      int n = FenliIT(ref Kit);
      // Kpiancha reads the Letter and Grade that FenliIT has just written into Kit through ref.
      // ToleranceItem is a value type, so passing a copy would leave Kit's fields empty.
      if (n==0) n=Kpiancha();                                 // 获取输入字段数值相应的偏差
      return n;
    }
    // 选择变动轴的公差代号时做公差计算
    private int ShaftChanged()
    {
      // 识别输入，并分离成公差带标识的字母和数字的分量
      int n = FenliIT(ref Zit);
      if (n==0) n=Zpiancha();                                 // 获取输入字段数值相应的偏差
      return n;
    }
    // 根据基本尺寸段查找国标公差表的标准公差
    private void BiaozhunGC(string itStr, ref double itV, ref double itB)
    {
      // itB stays 0 for grades whose column is above 9, that is grades above 8.
      itB = 0;
      int k =0;
      // '01' maps to column 0 and any other grade n to column n + 1, so grade 7 reads column 8.
      if (itStr == "01") k = 0;
      else k = Convert.ToInt16(itStr) + 1;
      // gcChicunID must already have been set by SizeTextChanged for the current size.
      itV = Data.GC[gcChicunID, k];
      // For k ≤ 9, itB is the step from the previous column; grade 7 gives GC[id,8] − GC[id,7].
      // Kpiancha adds this step as Δ.
      if (k <= 9)
        itB = itV - Data.GC[gcChicunID, (k- 1)];
    }
    // 计算孔的上下偏差
    private int Kpiancha()
    {
      double h = 0, b = 0, K = 0;
      // yinsu stays -1 when the M6 special case or JS skips the lookup, and the branch choice at
      // the deviation step depends on that.
      int yinsu = -1;                                         // 计算标准公差用到的基本偏差量代码的序号
      ToleranceItem it;
      it.Letter = "";
      it.Grade = "";

      BiaozhunGC(Kit.Grade, ref h, ref b);                    // 国标偏差表对应的国际公差值,国标公差表对应的公差间距
      // A table cell of 0.001 is treated as having no value for this grade and size, so error 3 is
      // returned before any deviation is set.
      if (h == 0.001) return 3;                               // 最小极限尺寸超标错误，则提醒参考设计手册
      // ■■■■■■■■■ 基本偏差计算 ■■■■■■■■■■■■■■■■
      if (Kit.name == "M6" && JBChicun > 250 && JBChicun <= 315)
        K = -9;                                               // M6特例
      else if (Kit.Letter != "JS")                            // js情况最后是按照对称来求得ES和EI
      {
        // The first Ksy entry with the same letter and a grade not below the chosen one wins, and
        // its index is the column in Kpc. If entries 'K8' and 'K18' came in that order, grades 7
        // and 8 would match the first and grade 9 the second.
        for (int i = 0; i < Data.Ksy.Length; i++)
        {
          it.name = Data.Ksy[i];
          FenliIT(ref it);
          if (Kit.Letter==it.Letter && !(Convert.ToInt16(Kit.Grade) > Convert.ToInt16(it.Grade)))
          {
            yinsu = i;
            break;
          }
        }
        if (yinsu < 0) return 2;                              // 公差带未查到辅料错误
        // pcChicunID selects the size row, and yinsu selects the column.
        K = Data.Kpc[pcChicunID, yinsu];
        if (K == 0.001) return 3;                             // 最小极限尺寸超标错误
        // 3~500mm内K、M、N（IT8及以下）与P~ZC（IT7及以下）的基本偏差需加Δ值
        if(JBChicun>3 && JBChicun<=500 && 
           ((Convert.ToInt16(Kit.Grade)<=8 && (Kit.Letter=="K" || Kit.Letter=="M" || Kit.Letter=="N")) || 
             (Convert.ToInt16( Kit.Grade)<=7 && yinsu>=20))) K += b;
      }
    // ■■■■■■■■■ 上下偏差计算 ■■■■■■■■■■■■■■■■    
      if (Kit.Letter == "JS")                                 // JS公差带按对称求上下偏差
      {
        // For grades 7 to 11 an odd h loses one before halving, so h = 25 gives ±12 and h = 30
        // gives ±15. Other grades use ±h/2.
        if (Convert.ToInt16(Kit.Grade) >= 7 && Convert.ToInt16(Kit.Grade) <= 11) { Ksc = (h - h % 2) / 2; }
        else Ksc = h / 2;
        Kxc = - Ksc;
      }
      else if (yinsu >= 0 && yinsu <= 10)                     // A-H按标准计算
      {
        // Indices 0 to 10 use EI = K and ES = K + h. For example, K = 0 and h = 35 give ES 35 and
        // EI 0.
        Ksc = K + h;
        Kxc = K;
      }
      else                                                    // J-ZC按标准计算
      {
        // The M6 special case (250 < size ≤ 315) also lands here because yinsu is still -1, giving
        // ES = −9 and EI = −9 − h.
        Ksc = K;
        Kxc = K - h;
      }
      // ■■■■■■■■■ 数据更新控件 ■■■■■■■■■■■■■■■■
      LabHole.Content = Kit.name;
      // Dividing by 1000 changes the display, so a table value of 35 shows as 0.035.
      Ksc /= 1000;
      Kxc /= 1000;
      // Both labels use the larger decimal count. For 0.035 and 0 the labels show '＋0.035' and '
      // 0'.
      int I = Xiaoshu(Ksc, Kxc);
      LabKsc.Content = Format(Ksc, I);
      LabKxc.Content = Format(Kxc, I);
      return 0;                                               // 正常则返回0
      
    }
    // 计算轴的上下偏差
    private int Zpiancha()
    {
      // Follows the same steps as Kpiancha but for shafts, with lowercase 'js', no Δ step and no
      // special case.
      double h= 0, b= 0, K= 0;
      int yinsu = -1;                                         // 计算标准公差用到的基本偏差量代码的序号
      ToleranceItem it;
      it.Letter = it.Grade = "";

      BiaozhunGC(Zit.Grade, ref h, ref b);                    // 国标偏差表对应的国际公差值,国标公差表对应的公差间距
      if (h == 0.001) return 3;                               // 最小极限尺寸超标错误，则提醒参考设计手册
      // ■■■■■■■■■ 基本偏差计算 ■■■■■■■■■■■■■■■■
      if (Zit.Letter != "js")                                 // js情况最后是按照对称来求得ES和EI
      {
        for (int i = 0; i < Data.Zsy.Length; i++)
        {
          it.name = Data.Zsy[i];
          FenliIT(ref it);
          if (Zit.Letter == it.Letter && !(Convert.ToInt16(Zit.Grade) > Convert.ToInt16(it.Grade)))
          {
            yinsu = i;
            break;                                            // 跳出for
          }
        }
        if (yinsu < 0) return 2;                              // 公差带未查到默认为偏差代号有问题
        K = Data.Zpc[pcChicunID, yinsu];
        if (K == 0.001) return 3;                             // 最大极限尺寸超标错误       
      }
    // ■■■■■■■■■ 上下偏差计算 ■■■■■■■■■■■■■■■■    
      if (Zit.Letter == "js")
      {
        if (Convert.ToInt16(Zit.Grade) >= 7 && Convert.ToInt16(Zit.Grade) <= 11) { Zsc = (h - h % 2) / 2; }
        else Zsc = h / 2;
        Zxc = - Zsc;
      }
      else if (yinsu <= 10)                                   // A-H按标准计算
      {
        // For indices up to 10 the shaft uses es = K and ei = K − h. For example, K = −12 and h =
        // 22 give es −12 and ei −34.
        Zsc = K;
        Zxc = K - h;
      }
      else                                                    // J-ZC按标准计算
      {
        // Beyond index 10, K is the lower deviation: ei = K and es = K + h.
        Zsc = K + h;
        Zxc = K;
      }
      // ■■■■■■■■■ 数据更新控件 ■■■■■■■■■■■■■■■■
      LabShaft.Content = Zit.name;
      Zsc /= 1000;
      Zxc /= 1000;
      int I= Xiaoshu(Zsc, Zxc);
      LabZsc.Content = Format(Zsc, I);
      LabZxc.Content = Format(Zxc, I);
      return 0;                                               // 正常则返回0
    }
    // 根据标准公差的小数个数确定输出的字符串格式 
    private int Xiaoshu(double m, double n)
    {
      int a, b;
      // Invariant formatting makes '.' the separator. A value without '.', such as 0, leaves its
      // count at -1, so the other value's count wins. For example, 0.035 and 0 give 3, and -0.0125
      // and 0.02 give 4.
      string str = m.ToString(CultureInfo.InvariantCulture);
      a = str.IndexOf(".");
      if(a>=0)  a = str.Substring(a + 1).Length;
      str = n.ToString(CultureInfo.InvariantCulture);
      b = str.IndexOf(".");
      if (b >= 0) b = str.Substring(b + 1).Length;
      if (b > a) a = b;
      return a;
    }
    // 格式化输出
    private string Format(double v, int n)
    {
      // Zero gets three spaces instead of a sign so it lines up with signed values. Signs are
      // full-width characters, and the magnitude shows n decimals.
      if (v == 0) return "   " + v.ToString();
      else if (v > 0) return "＋" + v.ToString("f"+n.ToString());
      else return "－" + Math.Abs(v).ToString("f" + n.ToString());
    }
#endregion 公差带变动

#region 画公差图
    // 画公差图
    private void GongChaTu()
    {
      double max, K, SA;
      double d = 4;                                                         // 上下两边的空白留白，为方便文字显示
      // 选择比较中是否发生偏差最大值
      max = Math.Abs(Ksc);
      if (Math.Abs(Kxc) > max) max = Math.Abs(Kxc);
      if (Math.Abs(Zsc) > max) max = Math.Abs(Zsc);
      if (Math.Abs(Zxc) > max) max = Math.Abs(Zxc);
      // 计算Canvas中的绘图区中间值
      SA = CanTuli.Height / 2;
      // 相对画布缩放系数
      K = (SA  - 2 * d) / max;
      // 公差矩形图的设置
      Rec.HeightK = (Ksc - Kxc) * K;
      // The zero line sits at SA, and positive deviations go up. With Height 200, SA = 100; with
      // max = Ksc = 0.035, K ≈ 2628.6, so TopK = 8 and, with Kxc = 0, HeightK = 92.
      Rec.TopK = SA - Ksc * K ;
      Rec.HeightZ = (Zsc - Zxc) * K;
      Rec.TopZ = SA - Zsc * K ;
      // Each label is placed 8 above the vertical middle of its band.
      Rec.TextK = Rec.TopK - 8+ Rec.HeightK / 2;
      Rec.TextZ = Rec.TopZ - 8 + Rec.HeightZ / 2;
      // 求公差图的配合
      double F1 = Math.Round(Ksc - Zxc, 6);
      double F2 = Math.Round(Kxc - Zsc, 6);
      // With non-negative h, upper ≥ lower for each part, so F1 ≥ F2 and the three tests cover
      // every case; F1 = F2 = 0 takes the first. Limits 0.035, 0, −0.012 and −0.034 give F1 =
      // 0.069, F2 = 0.012 and key '12'.
      if (F1 >= 0 && F2 >= 0) TblFit.Text =StrRes("12");                      // 间隙配合
      else if (F1 >= 0 && F2 <= 0) TblFit.Text = StrRes("13");                // 过渡配合
      else if (F1 <= 0 && F2 <= 0) TblFit.Text = StrRes("14");                // 过盈配合      
      // The keys follow the signs: positive F1 gives '15', otherwise '18'; negative F2 gives '17',
      // otherwise '16'. The numbers shown are absolute values.
      if (F1 > 0) TblUt.Text = StrRes("15");
      else TblUt.Text = StrRes("18");
      if (F2 < 0) TblDt.Text = StrRes("17");
      else TblDt.Text = StrRes("16");
      TblUv.Text = Math.Abs(F1).ToString();
      TblDv.Text = Math.Abs(F2).ToString();
    }
#endregion 公差图

#region 尺寸变化
    // 文本框输入文字预处理滤字
    private void TxtSize_PreviewTextInput(object sender, TextCompositionEventArgs e)
    {
      // Setting Handled drops typed text that contains anything but digits or '.'. Text like
      // '1.2.3' still passes this filter, so SizeTextChanged must handle text that will not parse.
      Regex re = new Regex("[^\\d.]");                                                      // 匹配非数字
      e.Handled = re.IsMatch(e.Text);
    }

    // 监控文本框基本尺寸文本变化
    private void TxtSize_TextChanged(object sender, TextChangedEventArgs e)
    {
      SizeTextChanged();
    } 
    // 基本尺寸输入异常处理
    private void SizeTextChanged()
    {
      double size;
      // Empty text or a value of zero is error 4. Text that fails to parse goes to the else branch
      // and is caught below as error 1. The box takes only digits and '.', so the text is read in
      // the invariant culture, not in the thread culture that App sets.
      if (TxtSize.Text == "" || (double.TryParse(TxtSize.Text, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out size) && size == 0))
      {
        GerrN = 4;
        ErrChuli(); 
      }
      else
      {
        try
        {
          // Text that will not parse throws here, and the catch sets error 1.
          JBChicun = Convert.ToDouble(TxtSize.Text, CultureInfo.InvariantCulture);                                 // 基本尺寸
          // A size above 10000 gives error 6 and returns before any size row or list changes.
          if (JBChicun > 10000)
          {
            GerrN = 6;
            ErrChuli();
            return;
          }
          LabelJG.Content = JBChicun;
          int i, l = Data.Gcc.Length;                                                       // 尺寸段的长度
          // Gcc and Pcc are searched as ascending upper bounds, and the first bound not below the
          // size gives the row. With bounds 3, 6 and 10, a size of 6 gives index 1 and 6.5 gives
          // index 2.
          for (i = 0; i < l; i++)
          {
            if (Data.Gcc[i] >= JBChicun)
            {
              gcChicunID = i;                                                               // 查到国标公差表的尺寸段的ID号
              break;
            }
          }
          l = Data.Pcc.Length;                                                              // 尺寸段的长度
          for (i = 0; i < l; i++)
          {
            if (Data.Pcc[i] >= JBChicun)
            {
              pcChicunID = i;                                                               // 查到国标偏差表的尺寸段的ID号
              break;
            }
          }
          // Above 500 no fit system is offered: both bases are unchecked and disabled, both lists
          // are emptied, and no deviations are recalculated.
          if (JBChicun > 500)
          {
            RadHole.IsEnabled = false;
            RadHole.IsChecked = false;
            RadShaft.IsEnabled = false;
            RadShaft.IsChecked = false;
            ComHole.Items.Clear();
            ComShaft.Items.Clear();
          }
          else
          {
            RadHole.IsEnabled = true;
            // Each accepted size up to 500 switches back to hole basis and rebuilds the lists
            // before recalculating.
            RadHole.IsChecked = true;
            RadShaft.IsEnabled = true;
            JZlist();
            if (RadHole.IsChecked==true) ZhouList();
            else if (RadShaft.IsChecked == true) KongList();
            // The shaft is calculated only after a valid hole, and the drawing only after both,
            // because GongChaTu reads all four limits.
            KerrN = HoleChanged();
            if (KerrN == 0)
            {
              ZerrN=ShaftChanged();
              if (ZerrN == 0) GongChaTu(); 
            }
          }
          // This line runs only for a size that parsed, so the size message is cleared.
          GerrN = 0;
          ErrChuli();
        } 
        catch
        {
          GerrN = 1;
          ErrChuli();
        }
      }
    }
    // 处理文本框输入异常
    private void ErrChuli()
    {
      // The drawing shows only when the size, hole and shaft codes are all 0. Any error also
      // clears the fit texts.
      if ((GerrN+KerrN+ZerrN) == 0) CanTuli.Visibility = Visibility.Visible;                // 输入正常则公差图恢复显示
      else
      {
        TblFit.Text ="";
        TblUt.Text ="";
        TblUv.Text = "";
        TblDt.Text = "";
        TblDv.Text = "";
        CanTuli.Visibility = Visibility.Hidden;                                             // 输入异常则公公差图隐藏
      }

      if (GerrN == 0) TblGerr.Text = "";                                                    // 清空基本尺寸异常提示
      else                                                                                  // 异常更新文本提示
      {
        LabKsc.Content = "";
        LabKxc.Content = "";
        LabZsc.Content = "";
        LabZxc.Content = "";
        // The message is the prefix key followed by the key for code + 23: error 1 gives '24', 4
        // gives '27' and 6 gives '29'. A size error clears all four deviation labels.
        TblGerr.Text = StrRes("22") +" "+ StrRes(string.Format("{0}",(GerrN+23)));        // 基本尺寸超域限则提示输入
      }

      if(KerrN==0) TblKerr.Text = "";                                                       // 清空孔异常提示
      else                                                                                  // 异常更新文本提示
      {
        LabKsc.Content = "";
        LabKxc.Content = "";
        // A hole error clears only the hole labels; code 2 shows key '25' and code 3 shows key
        // '26'.
        TblKerr.Text = StrRes("20") + " " + StrRes((KerrN+23).ToString());   // 公形公差错误则提示
      }
      
      if (ZerrN == 0) TblZerr.Text = "";                                                    // 清空轴异常提示
      else                                                                                  // 异常更新文本提示
      {
        LabZsc.Content = "";
        LabZxc.Content = "";
        // A shaft error clears only the shaft labels, and its key is worked out the same way.
        TblZerr.Text = StrRes("21")+" "+ StrRes(string.Format("{0}", (ZerrN+23)));       // 公形公差错误则提示
      }
    }
#endregion 尺寸变化

#region 形状各项处理事件
    // 打开新窗体显示关于
    private void MenAbout_Click(object sender, RoutedEventArgs e)
    {
        WinAbout win =new WinAbout();
        // ShowDialog blocks this window until the about window closes.
        win.ShowDialog();
    }

    // 获取资源代用字符串
    private string StrRes(string str)
    {
        // FindResource searches the application resources and throws when the key is missing. The
        // object it finds is converted to text.
        return Convert.ToString(Application.Current.FindResource(str));
    }
  #endregion
}
}
