/*
 * Shows one filter value as a rounded, bordered label that toggles when clicked, and stores the
 * albums that carry this value. Each toggle sets IsChecked, which raises CheckedChanged and then
 * recolours the border. EvaluateVisibility counts the albums that pass every other filter group,
 * and VisibleAlbumCount returns that count until the next evaluation.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using MP3db;

namespace PivotViewer
{
    public delegate void CheckedChangedHandler(object sender, EventArgs e);
 
public class FilterButton : StackPanel
{
    public event CheckedChangedHandler CheckedChanged;
    private MP3db.AlbumCollection _Albums = new MP3db.AlbumCollection();
    private System.Collections.ArrayList _AlbumIDs = new System.Collections.ArrayList();

    Border b = new Border();
    Label l = new Label();
    
    public string Label = "";
    
    public FilterButton(string label)
    {
        Label = label;
        this.Background = Brushes.Transparent;
        this.Focusable = false;
        this.Margin = new Thickness(3);
        IsEnabledChanged += new DependencyPropertyChangedEventHandler(FilterButton_IsEnabledChanged);
        b.Margin = new Thickness(0, 2, 0, 2);
        b.BorderBrush = Brushes.Black;
        b.BorderThickness = new Thickness(1);
        b.CornerRadius = new CornerRadius(4);
        b.Background = Brushes.White;

        l.HorizontalAlignment = HorizontalAlignment.Center;
        l.FontSize = 10;
        l.VerticalAlignment = System.Windows.VerticalAlignment.Center;
        l.Content = label;
        l.Background = Brushes.Transparent;
        
        // Only the label reacts to clicks; releasing the left button flips the checked state.
        l.MouseLeftButtonUp += l_MouseLeftButtonUp;
        b.Child = l;
        this.Children.Add(b);
    }

    void FilterButton_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        doColour();
    }
    void l_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
    {
        IsChecked = !IsChecked;
    }
    void FilterButton_Click(object sender, RoutedEventArgs e)
    {
        IsChecked = !IsChecked;
    }

    public void AddAlbum(Album a)
    {
        _Albums.Add(a);
        _AlbumIDs.Add(a.Id);
    }

    /// <summary>
    /// A linear search over the stored ids, compared with Equals.
    /// </summary>
    public bool ContainsAlbumID(string aid)
    {
        return _AlbumIDs.Contains(aid);
    }

    private bool isChecked;
    private int qualCount;
    /// <summary>
    /// The setter raises CheckedChanged on every assignment, even when the value does not change,
    /// and does so before the colours are updated.
    /// </summary>
    public bool IsChecked
    {
        get
        {
            return isChecked;
        }
        set
        {
            isChecked = value;
            if (CheckedChanged != null)
            {
                CheckedChanged(this, new EventArgs());
            }
            doColour();
        }
    }

    /// <summary>
    /// Disabled takes priority over checked: a disabled button is grey whether or not it is ticked.
    /// Re-enabling restores the checked or unchecked look.
    /// </summary>
    private void doColour()
    {
        if (!IsEnabled)
        {
            b.Background = Brushes.WhiteSmoke;
            b.BorderBrush = Brushes.LightGray;
            l.Foreground = Brushes.LightGray;
        }
        else if (isChecked)
        {
            b.Background = Brushes.LemonChiffon;
            b.BorderBrush = Brushes.Black;
            l.Foreground = Brushes.Black;
        }
        else
        {
            b.Background = Brushes.White;
            b.BorderBrush = Brushes.Black;
            l.Foreground = Brushes.Black;
        }
    }

    public int VisibleAlbumCount
    {
        get
        {
            return qualCount;
        }
    }

    /// <summary>
    /// Counts over the album list, not the id list. A button with no albums gets 0, and the count
    /// only changes when this method runs again.
    /// </summary>
    public void EvaluateVisibility(int excludeMatrixNumber)
    {
        int count = 0;

        foreach (Album album in _Albums)
        {
            if (album.VisibleForAllExcept(excludeMatrixNumber))
            {
                count++;
            }
        }
        qualCount = count;
    }
}
}
