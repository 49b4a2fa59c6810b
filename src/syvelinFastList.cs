/*
 * Declares a container that holds a three-float delta, one content Item and a list of Items; each
 * Item starts with five zero-filled three-element float arrays for position, center, size, min and
 * max.
 */
using System.Collections.Generic;

public class syvelinFastList
{
    public class Item
    {
        public float[] position;
        public float[] center;
        public float[] size;
        public float[] min;
        public float[] max;

        public Item()
        {
            position = new float[3];
            center = new float[3];
            size = new float[3];
            min = new float[3];
            max = new float[3];
        }

        public void Encapsulate(Item item)
        {

        }
    }

    float[] m_delta;
    Item m_content;
    List<Item> m_items;
    public syvelinFastList()
    {
        m_delta = new float[3];
        m_content = new Item();
        m_items = new List<Item>();
    }

    public void AddItem(Item item)
    {

    }
}
