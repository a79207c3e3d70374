/*
 * Declares the grouping contracts: a delegate that maps a row to its group value, a grouper that
 * groups by column name or property descriptor, clears grouping and raises change events, a
 * read-only group row, and an owner that exposes a DataGridViewGrouper.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using Microsoft.Win32;

namespace CustomControlLibrary
{
    public delegate object GroupingDelegate(object Row);

    public interface IGrouper
    {
        void SetGroupOn(string col);
        void SetGroupOn(PropertyDescriptor col);
        void RemoveGrouping();
        GroupingInfo GroupOn { get; set; }
        event EventHandler PropertiesChanged;
        event EventHandler GroupingChanged;
        IEnumerable<PropertyDescriptor> GetProperties();
    }

    public interface IGroupRow
    {
        int Index { get; }
        object Value { get; }
        int Count { get; }
        object[] Rows { get; }
    }

    public interface IDataGridViewGrouperOwner
    {
        DataGridViewGrouper Grouper { get; }
    }
}
