/*
 * Keeps a visit history with a cursor, like browser back and forward navigation. Go adds an entry
 * after the cursor and drops any entries ahead of it. Back and Forward move one step and return
 * that entry, or null at either end. Their counted forms repeat one step and return the last
 * result, so overshooting an end, or zero pages, gives null.
 */
using System.Collections;

namespace CustomFunctions
{
    public class BrowserTrail
    {
        private ArrayList trail = new ArrayList();
        /// <summary>
        /// -1 marks an empty trail; the first Go moves it to 0.
        /// </summary>
        private int ptr = -1;

        public void Go(object o)
        {
            if (ptr < LastPagePtr)
            {
                // With 5 entries and ptr 2, this removes the 2 entries at indexes 3 and 4.
                trail.RemoveRange(ptr + 1, LastPagePtr - ptr);
            }
            trail.Add(o);
            ptr++;
        }

        public object Forward()
        {
            if (!CanGoForward()) { return  null; }
            ptr++;
            return trail[ptr];
        }

        public object Forward(int pages)
        {
            object result = null;
            for (int i = 0; i < pages; i++)
            {
                result = Forward();
            }
            return result; 
        }

        public object Back()
        {
            if (!CanGoBack()) { return null; }
            ptr--;
            return trail[ptr]; 
        }

        public object Back(int pages)
        {
            object result = null;
            for (int i = 0; i < pages; i++)
            {
                result = Back();
            }
            return result;
        }

        public object Peek(int offset) 
        {
            try
            {
                // Offset is relative to the cursor, so Peek(-1) shows the previous entry.
                if (ptr + offset < 0) { return null; }
                if (ptr + offset > LastPagePtr) { return null; }
                return trail[ptr + offset];
            }
            catch
            {
                return null;
            }
        }

        public bool CanGoBack()
        {
            // The entry at index 0 has nothing before it, so Back needs ptr of at least 1.
            return ptr > 0;
        }

        public bool CanGoForward() 
        {
            return ptr < LastPagePtr;
        }

        private int LastPagePtr
        {
            get { return trail.Count - 1; }
        }
    }
}
