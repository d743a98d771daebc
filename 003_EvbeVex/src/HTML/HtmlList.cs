/*
 * Holds the marker type and running item number of one HTML list; the number starts at 1 and
 * AddItem advances it by one.
 */
namespace EvbeVex.HTML
{
    internal class HtmlList
    {
        public char list_type;   
        public int list_counter;
       
        public HtmlList()
        {
            list_type = '1';
            list_counter = 1;
        }

        public HtmlList(char type)
        {
            list_type = type;
            list_counter = 1;
        }

        public void AddItem()
        {
            list_counter++;
        }
    }
}
