/*
 * Holds a count and turns it into a parenthesised text fragment; Summary adds that fragment to the
 * base summary, and Details adds it plus an SQL clause that matches BSSIDs by SSID.
 */
using System.Text;

sealed class ItemList : ListNode {
    private int _NumberOfSSIDs;

    public int ItemCount {
        get {
            return _NumberOfSSIDs;
        }
    }

    public ItemList(NodeContext context, int sSIDListSize)
        : base(context) {
        this._NumberOfSSIDs = sSIDListSize;
    }

    public override Phase Kind {
        get { return Phase.SSIDFilterValue; }
    }

    public override string Summary {
        get { return base.Summary + getFilterQuery(); }
    }

    public override string Details {
        get {
            return base.Summary + getFilterQuery()
                + "' OR SSIDHandler.BSSID IN (SELECT BSSID FROM Wi_FiNetwork WHERE SSID LIKE '"
                + Labels.akh;
        }
    }

    /// <summary>
    /// For a count n this writes n−1 "OR " tokens inside parentheses, so 3 gives "(OR OR )", and 0
    /// or 1 gives "()".
    /// </summary>
    private string getFilterQuery() {
        StringBuilder filterString = new StringBuilder();

        filterString.Append("(");

        for (int i = 0; i < _NumberOfSSIDs; i++) {
            if (i < _NumberOfSSIDs - 1) {
                filterString.Append("OR ");
            }
        }

        filterString.Append(")");

        return filterString.ToString();
    }
}
