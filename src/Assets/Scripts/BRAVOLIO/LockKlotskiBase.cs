/*
 * Sliding-block lock on a grid. m_CheckBoard marks occupied cells, and each block keeps its cell,
 * its size and whether it slides horizontally or vertically. When a drag begins, the free cells
 * beside the block along its axis set pixel limits, and the drag moves the block within them. On
 * release the block snaps to whole cells measured from its start position, and its board cells are
 * cleared and marked again at the new cell. The lock opens once m_TargetItem sits at (m_TargetX,
 * m_TargetY).
 */
using DG.Tweening;
using UnityEngine;

namespace BRAVOLIO
{
    //多宫格的解锁弹窗
    public class LockKlotskiBase : LockBase
    {
        public int m_SizeX;                 //检测矩阵的大小
        public int m_SizeY;                 //检测矩阵的大小

        public float m_GridSize;            //格子的大小

        public LockKlotskiDragItem m_TargetItem;            //设定的目标物体
        public int m_TargetX;               //目标物体的位置x
        public int m_TargetY;               //目标物体的位置y

        private LockKlotskiDragItem[] m_AllItems;       //所有的拖动物体
        /// <summary>
        /// Indexed [x, y], with a size of m_SizeX by m_SizeY.
        /// </summary>
        private int[,] m_CheckBoard;        //检测矩阵 0表示该位置无占用，1表示占用
        private RectTransform m_trans;      //拖动物体的位置信息
        /// <summary>
        /// Start position, kept so the snap is measured from it instead of from the dragged
        /// position.
        /// </summary>
        private Vector2 m_originPos;        //开始拖动前的拖动物体绝对位置
        
        private float minX;             // X轴方向上物体可移动最小位置
        private float maxX;             // X轴方向上物体可移动最大位置
        private float minY;             // Y轴方向上物体可移动最小位置
        private float maxY;             // Y轴方向上物体可移动最大位置
        /// <summary>
        /// base.Init is not called, so this method takes the first item name itself and adds no
        /// click listeners to the triggers.
        /// </summary>
        public override void Init(string[] itemName)
        {
            if (itemName.Length > 0)
            {
                m_BagItemName = itemName[0];
            }
            //初始化检查矩阵
            m_CheckBoard = new int[m_SizeX, m_SizeY];
            m_AllItems = new LockKlotskiDragItem[m_Triggers.Length];
            for (int i = 0; i < m_Triggers.Length; i++)
            {
                //初始化拖动物体，并设置好检查矩阵
                m_AllItems[i] = m_Triggers[i].GetComponent<LockKlotskiDragItem>();
                m_AllItems[i].Init(this);
                // Marks the block's first cell, then the cells to its right along its row and the
                // cells after it along its column; any of these that fall outside the board throw
                // an index error.
                m_CheckBoard[m_AllItems[i].m_PosX, m_AllItems[i].m_PosY] = 1;
                for (int j = 1; j < m_AllItems[i].m_SizeX; j++)
                {
                    m_CheckBoard[m_AllItems[i].m_PosX + j,m_AllItems[i].m_PosY] = 1;
                }
                for (int j = 1; j < m_AllItems[i].m_SizeY; j++)
                {
                    m_CheckBoard[m_AllItems[i].m_PosX,m_AllItems[i].m_PosY + j] = 1;
                }
            }
        }

        //检查目标物体是否到达目标位置
        public void ChargeOpen()
        {
            // Runs after each settled drag; the target block's stored cell has to equal the goal
            // exactly.
            if (m_TargetItem.m_PosX == m_TargetX && m_TargetItem.m_PosY == m_TargetY)
            {
                LockOpen();
            }
        }
        

        //当开始拖动物体时调用
        public void DragBegin(LockKlotskiDragItem Item)
        {
            m_trans = Item.GetComponent<RectTransform>();
            m_originPos = m_trans.anchoredPosition;
            if (Item.m_MoveType == 0)
            {
                //横向移动
                int MinposX;            //滑动物体向左滑动时最小的坐标位置
                int MaxposX;            //滑动物体向右滑动时最大的坐标位置
                // Both limits start at the block's own cell and grow by one for each free cell
                // scanned.
                MinposX = MaxposX = Item.m_PosX;
                // Scans left from the cell before the block until it hits a filled cell or the
                // board edge.
                for (int i = Item.m_PosX - 1; i >= 0; i--)
                {
                    if (m_CheckBoard[i, Item.m_PosY] == 1)
                    {
                        break;
                    }

                    MinposX--;
                }

                // Scans right, starting at the first cell past the block's width.
                for (int i = Item.m_PosX + Item.m_SizeX; i < m_CheckBoard.GetLength(0); i++)
                {
                    if (m_CheckBoard[i, Item.m_PosY] == 1)
                    {
                        break;
                    }

                    MaxposX++;
                }

                // Turns free cells into pixel limits. Example: block at x 2, cells 0 and 1 free on
                // the left and none on the right, m_GridSize 100, anchored x 50. MinposX becomes
                // 0, so minX is -150 and maxX stays 50.
                minX = m_trans.anchoredPosition.x - (Item.m_PosX - MinposX) * m_GridSize;
                maxX = m_trans.anchoredPosition.x + (MaxposX - Item.m_PosX) * m_GridSize;
            }
            else if (Item.m_MoveType == 1)
            {
                //纵向移动，和横向移动一样
                int MinposY;
                int MaxposY;
                MinposY = MaxposY = Item.m_PosY;
                // Only the cells in the block's own column are checked.
                for (int i = Item.m_PosY - 1; i >= 0; i--)
                {
                    if (m_CheckBoard[Item.m_PosX, i] == 1)
                    {
                        break;
                    }

                    MinposY--;
                }

                for (int i = Item.m_PosY + Item.m_SizeY; i < m_CheckBoard.GetLength(1); i++)
                {
                    if (m_CheckBoard[Item.m_PosX, i] == 1)
                    {
                        break;
                    }

                    MaxposY++;
                }
                // Grid y runs opposite to anchored y. Free cells with a higher index lower the
                // limit, and free cells with a lower index raise it.
                minY = m_trans.anchoredPosition.y - (MaxposY - Item.m_PosY) * m_GridSize;
                maxY = m_trans.anchoredPosition.y + (Item.m_PosY - MinposY) * m_GridSize;
            }
        }

        //物体拖动中进行调用，根据记录的最大最小坐标，防止物体移动过多
        public void DragMove(LockKlotskiDragItem Item,Vector2 Delta)
        {
            if (Item.m_MoveType == 0)
            {
                // Only x changes, and the clamp keeps the block inside the free span found by
                // DragBegin.
                m_trans.anchoredPosition = new Vector2(Mathf.Clamp(m_trans.anchoredPosition.x+Delta.x,minX,maxX),m_trans.anchoredPosition.y );
            }
            else if (Item.m_MoveType == 1)
            {
                m_trans.anchoredPosition = new Vector2(m_trans.anchoredPosition.x,Mathf.Clamp(m_trans.anchoredPosition.y+Delta.y,minY,maxY));
            }
        }

        //当物体拖动结束时进行调用
        public void DragEnd(LockKlotskiDragItem Item)
        {
            if (Item.m_MoveType == 0)
            {
                //横向移动
                float offset = m_trans.anchoredPosition.x - m_originPos.x;
                // A drag shorter than 10 units puts the block back where it started and leaves the
                // board unchanged.
                if (Mathf.Abs(offset) < 10)
                {
                    m_trans.anchoredPosition = m_originPos;
                    return;
                }
                // The count rounds away from zero, so a drag of 10 units or more moves at least
                // one cell. Example: with m_GridSize 100, an offset of 130 gives 2 cells and -40
                // gives -1. The drag clamp keeps the offset within the free span, so the count
                // stays within the free cells.
                int gridCount;
                //计算需要移动的网格数量
                if (offset > 0)
                    gridCount = Mathf.CeilToInt(offset / m_GridSize);
                else
                    gridCount = Mathf.FloorToInt(offset / m_GridSize);

                //然后设置物体的绝对位置，注意一定要用原先保存的位置加，不然会越偏越离谱
                m_originPos.x += gridCount * m_GridSize;

                // Assigning the updated start position puts the block back on the cell grid.
                m_trans.anchoredPosition = m_originPos;
                //设置物体在检测矩阵中的位置
                for (int i = 0; i < Item.m_SizeX; i++)
                {
                    // Old cells are cleared before the shift and the new ones marked after it, so
                    // cells the block still covers end up marked.
                    m_CheckBoard[Item.m_PosX + i, Item.m_PosY] = 0;
                }

                Item.m_PosX += gridCount;

                for (int i = 0; i < Item.m_SizeX; i++)
                {
                    m_CheckBoard[Item.m_PosX + i, Item.m_PosY] = 1;
                }
            }
            else if (Item.m_MoveType == 1)
            {
                float offset = m_trans.anchoredPosition.y - m_originPos.y;
                if (Mathf.Abs(offset) < 10)
                {
                    m_trans.anchoredPosition = m_originPos;
                    return;
                }
                int gridCount;
                //和横向移动一样计算物体移动的网格
                if (offset > 0)
                    gridCount = Mathf.CeilToInt(offset / m_GridSize);
                else
                    gridCount = Mathf.FloorToInt(offset / m_GridSize);

                //然后设置物体的位置
                m_originPos.y += gridCount * m_GridSize;
                m_trans.anchoredPosition = m_originPos;
                //计算物体在检测矩阵中的位置
                for (int i = 0; i < Item.m_SizeY; i++)
                {
                    m_CheckBoard[Item.m_PosX, Item.m_PosY + i] = 0;
                }
                // Subtracted because a move up (positive offset) goes to a lower row index.
                Item.m_PosY -= gridCount;
                for (int i = 0; i < Item.m_SizeY; i++)
                {
                    m_CheckBoard[Item.m_PosX, Item.m_PosY + i] = 1;
                }
            }

            // Both move types end here; a short drag returns early and skips this check.
            ChargeOpen();
        }
    }
}
