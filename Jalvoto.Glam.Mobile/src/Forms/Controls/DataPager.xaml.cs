/*
 * Splits Source into pages of 15 items and exposes the current page as PagedSource, with
 * First/Previous/Next/Last buttons and a window of five numbered page buttons. Setting Source
 * resets Index to 1, recomputes the page count, hides surplus number buttons and recolours the
 * navigation buttons. Each change of Index recomputes PagedSource, then moves the five-number
 * window and its highlight. The window values in numButonText are shared by the window logic, the
 * NumButon properties and the number command. On each resize, PagedSource is swapped out and back
 * after a short delay.
 */
using System.Collections;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Graphics;
using MvvmCross.Binding.Extensions;
using Syncfusion.Maui.Data;
using Color = Microsoft.Maui.Graphics.Color;

namespace Jalvoto.Glam.Mobile.Forms.Controls;

public partial class DataPager : ContentView
{
    /// <summary>
    /// Page numbers shown on NumBut1 to NumBut5, always five consecutive values; the window logic
    /// replaces the array instead of editing it in place.
    /// </summary>
    private int[] numButonText = { 1, 2, 3, 4, 5 };
    /// <summary>
    /// Set while RefreshGrid is pending, so resizes during its delay start no second refresh.
    /// </summary>
    private bool RefreshBusy;
    
    
    public DataPager()
    {
        InitializeComponent();
        NumBut1.BackgroundColor = (Color)Application.Current.Resources["CouleurSecondaire"];
        NumBut1.TextColor = Colors.White;
        // _maxIndex starts at 0, so this assignment passes the inequality check and stores 1; with
        // one page, SetNavButon greys out all four navigation buttons.
        maxIndex = 1;
        SetNavButon();
    }

    public int Index
    {
        get => (int)GetValue(IndexProperty);
        set => SetValue(IndexProperty, value);
    }

    /// <summary>
    /// Index is 1-based; setting it to its current value raises no change callback.
    /// </summary>
    private static readonly BindableProperty IndexProperty = BindableProperty.Create(nameof(Index), typeof(int), typeof(DataPager),
        defaultValue: 1,
        propertyChanged: OnIndexPropertyChanged);

    /// <summary>
    /// SetNumButon needs the old value to decide which way the window shifts.
    /// </summary>
    static void OnIndexPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    { 
        (bindable as DataPager).PagedSource = SetPagedSource((bindable as DataPager).Source, (int)newValue);
        (bindable as DataPager).SetNumButon((int)oldValue, (int)newValue);
    }

    private int _maxIndex { get; set; }
    /// <summary>
    /// Page count, never stored as 0: an assigned 0 becomes 1, so an empty source still has one
    /// page.
    /// </summary>
    private int maxIndex
    {
        get => _maxIndex;
        set
        {
            if (_maxIndex != value)
            {
                _maxIndex = value == 0 ? 1 : value; 
            }
        }
    }
    
    
    public static readonly BindableProperty SourceProperty = BindableProperty.Create(nameof(Source), typeof(IEnumerable), typeof(DataPager),
        propertyChanged: OnSourcePropertyChanged);

    static void OnSourcePropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        DataPager pager = bindable as DataPager;
        // Index is reset before PagedSource is computed here, because if Index was already 1 no
        // change callback would rebuild the page.
        pager.Index = 1; 
        pager.PagedSource = SetPagedSource((IEnumerable)newValue, pager.Index);
        // Ceiling division: 31 items gives 45 / 15 = 3 pages, while 0 items gives 0, which the
        // setter stores as 1.
        pager.maxIndex = ((newValue as IEnumerable).Cast<object>().Count() + 14) / 15;
        
        
        pager.SetVisibleNumButon();
        pager.SetNavButon();
    }

    public IEnumerable Source
    {
        get => (IEnumerable)GetValue(SourceProperty);
        set => SetValue(SourceProperty, value);
    }

    public static readonly BindableProperty PagedSourceProperty = BindableProperty.Create(nameof(PagedSource), typeof(IEnumerable), typeof(DataPager));

    /// <summary>
    /// Page index is 1-based, so index 3 skips 30 items and takes items 31 to 45; the last page may
    /// hold fewer than 15.
    /// </summary>
    static IEnumerable SetPagedSource(IEnumerable source, int index)
    {
        if (source is null) return null;

        int itemsToSkip = 15 * index - 15;
        IEnumerable pagedSrc = source.Cast<object>().ToList().Skip(itemsToSkip).Take(15);
        return pagedSrc;
    }

    public IEnumerable PagedSource
    {
        get => (IEnumerable) GetValue(PagedSourceProperty);
        set => SetValue(PagedSourceProperty, value);
    }

    /// <summary>
    /// Next and Previous keep Index within 1 to maxIndex; First and Last set the bounds directly.
    /// </summary>
    void ButtonNext_Clicked(object sender, EventArgs e)
    {
        if (Index < maxIndex)
            Index++;
    }

    void ButtonPrevious_Clicked(object sender, EventArgs e)
    {
        if (Index > 1)
            Index--;
    }

    void ButtonLast_Clicked(object sender, EventArgs e)
    {
        Index = maxIndex;
    }

    void ButtonFirst_Clicked(object sender, EventArgs e)
    {
        Index = 1;
    }

    public int NumButon1
    {
        get => numButonText[0];
    }
    
    public int NumButon2
    {
        get => numButonText[1];
    }
    
    public int NumButon3
    {
        get => numButonText[2];
    }
    
    public int NumButon4
    {
        get => numButonText[3];
    }
    
    public int NumButon5
    {
        get => numButonText[4];
    }

    public string tmp
    {
        get => $"{NumButon1} {NumButon2} {NumButon3} {NumButon4} {NumButon5}";
    }

    /// <summary>
    /// Button text is the page number written by SetNumButon.
    /// </summary>
    void ButtonNum_Clicked(object sender, EventArgs e)
    {
        Button buttonSender = sender as Button;
        Index = Convert.ToInt32(buttonSender.Text);

    }

    /// <summary>
    /// When the new page is already in the window, only the highlight moves. Otherwise the window
    /// jumps to 1 to 5 or to the last five pages, or shifts by one in the direction of travel.
    /// Example: window 1 to 5, maxIndex 8, Index 5 to 6 gives window 2 to 6 with NumBut5
    /// highlighted.
    /// </summary>
    void SetNumButon(int oldIndex, int newIndex)
    {
        // Runs before the early return so navigation colours always follow the new Index.
        SetNavButon();
        
        if (checkNumIndex(newIndex))
        {
            SetButtonColor(newIndex);
            return;
        }
        
        if (newIndex == 1)
        {
            numButonText = [1, 2, 3, 4, 5];
        }
        else if (newIndex == maxIndex)
        {
            numButonText = new int[]
                { maxIndex - 4, maxIndex - 3, maxIndex - 2, maxIndex - 1, maxIndex };
        }
        else
        {
            if (oldIndex < newIndex)
            {
                // The shift stops once the window's last number reaches maxIndex.
                if (numButonText[4] < maxIndex)
                {
                    numButonText = new int[]
                        { numButonText[0]+1, numButonText[1] + 1, numButonText[2] + 1, numButonText[3] + 1, numButonText[4] + 1 };
                }
            }
            else
            {
                if (numButonText[0]>1)
                {
                    numButonText = new int[]
                        { numButonText[0]-1, numButonText[1] - 1, numButonText[2] - 1, numButonText[3] - 1, numButonText[4] - 1 };
                }
            }
        }

        NumBut1.Text = numButonText[0].ToString();
        NumBut2.Text = numButonText[1].ToString();
        NumBut3.Text = numButonText[2].ToString();
        NumBut4.Text = numButonText[3].ToString();
        NumBut5.Text = numButonText[4].ToString();
        SetButtonColor(newIndex);
    }


    /// <summary>
    /// Greys out (#AFAFAF) the navigation buttons that cannot move: all four for a single page,
    /// First and Previous on page 1, Next and Last on the last page; the rest are black.
    /// </summary>
    void SetNavButon()
    {
        if (maxIndex==1)
        {
            First.TextColor=Color.FromArgb("#AFAFAF");
            Previous.TextColor=Color.FromArgb("#AFAFAF");
            Next.TextColor=Color.FromArgb("#AFAFAF");
            Last.TextColor=Color.FromArgb("#AFAFAF");
            return;
        }
        if (Index == 1)
        {
            Previous.TextColor=Color.FromArgb("#AFAFAF");
            First.TextColor=Color.FromArgb("#AFAFAF");
        }
        else
        {
            Previous.TextColor=Colors.Black;
            First.TextColor=Colors.Black;
        }

        if (Index == maxIndex)
        {
            Next.TextColor=Color.FromArgb("#AFAFAF");
            Last.TextColor=Color.FromArgb("#AFAFAF");
        }
        else
        {
            Next.TextColor=Colors.Black;
            Last.TextColor=Colors.Black;
        }
    }
    
    /// <summary>
    /// NumBut1 is never hidden, since there is always at least one page.
    /// </summary>
    void SetVisibleNumButon()
    {
        NumBut2.IsVisible = maxIndex>=2;
        NumBut3.IsVisible = maxIndex>=3;
        NumBut4.IsVisible = maxIndex>=4;
        NumBut5.IsVisible = maxIndex>=5;
    }
    
    /// <summary>
    /// The button whose number equals newIndex gets the CouleurSecondaire resource with white text;
    /// the others get ButtonPagerColor with black text. Window values are distinct, so at most one
    /// button matches.
    /// </summary>
    void SetButtonColor(int newIndex)
    {
        if (newIndex==numButonText[0])
        {
            NumBut1.BackgroundColor = (Color)Application.Current.Resources["CouleurSecondaire"];
            NumBut1.TextColor = Colors.White;
        }
        else
        {
            NumBut1.BackgroundColor = (Color)Application.Current.Resources["ButtonPagerColor"];
            NumBut1.TextColor = Colors.Black;
        }
        if (newIndex==numButonText[1])
        {
            NumBut2.BackgroundColor = (Color)Application.Current.Resources["CouleurSecondaire"];
            NumBut2.TextColor = Colors.White;
        }
        else
        {
            NumBut2.BackgroundColor = (Color)Application.Current.Resources["ButtonPagerColor"];
            NumBut2.TextColor = Colors.Black;
        }
        if (newIndex==numButonText[2])
        {
            NumBut3.BackgroundColor = (Color)Application.Current.Resources["CouleurSecondaire"];
            NumBut3.TextColor = Colors.White;
        }
        else
        {
            NumBut3.BackgroundColor = (Color)Application.Current.Resources["ButtonPagerColor"];
            NumBut3.TextColor = Colors.Black;
        }
        if (newIndex==numButonText[3])
        {
            NumBut4.BackgroundColor = (Color)Application.Current.Resources["CouleurSecondaire"];
            NumBut4.TextColor = Colors.White;
        }
        else
        {
            NumBut4.BackgroundColor = (Color)Application.Current.Resources["ButtonPagerColor"];
            NumBut4.TextColor = Colors.Black;
        }
        if (newIndex==numButonText[4])
        {
            NumBut5.BackgroundColor = (Color)Application.Current.Resources["CouleurSecondaire"];
            NumBut5.TextColor = Colors.White;
        }
        else
        {
            NumBut5.BackgroundColor = (Color)Application.Current.Resources["ButtonPagerColor"];
            NumBut5.TextColor = Colors.Black;
        }
    }

    bool checkNumIndex(int newValue)
    {
        foreach (int num in numButonText)
        {
            if (num == newValue)
            {
                return true;

            }
        }
        return false;
    }
    /// <summary>
    /// The num argument is a button position from "1" to "5", mapped to the page number that button
    /// shows; nothing is set when that page is already current.
    /// </summary>
    [RelayCommand]
    private void NumButon(string num)
    {
        int _tmpNum = numButonText[Convert.ToInt32(num) - 1];
        if (_tmpNum!=Index)
        {
            Index = _tmpNum;    
        }
        
    }

    /// <summary>
    /// The refresh task is discarded and not awaited, so layout continues while it waits.
    /// </summary>
    protected override void OnSizeAllocated(double width, double height)
    {
        if (!RefreshBusy)
        {
            _ = RefreshGrid();
        }
        base.OnSizeAllocated(width, height);
    }

    /// <summary>
    /// PagedSource is set to an empty list and then back, so bindings see two real changes and
    /// redraw at the new size; setting the same instance alone would raise no change. RefreshBusy
    /// is cleared only afterwards, so resizes during the 100 ms delay are skipped.
    /// </summary>
    private async Task RefreshGrid()
    {
        RefreshBusy = true;
        await Task.Delay(100);
        IEnumerable currentSource = PagedSource;
        PagedSource = new List<object>();
        PagedSource = currentSource;
        RefreshBusy = false;
    }
}
