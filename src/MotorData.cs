using System;

public class MotorData : IComparable<MotorData>
{
    public enum MotorState
    {
        Tryout,
        Lock,
        UnLock,
        Own
    }
	/// <summary>
	/// 摩托车编号
	/// </summary>
	public int ID;//摩托车编号
	/// <summary>
	/// 上一级编号
	/// </summary>
	public int PreID;
	/// <summary>
	/// 下一级编号
	/// </summary>
	public int NextID;
	/// <summary>
	/// 任务编号
	/// </summary>
	public int TaskID;
	/// <summary>
	/// 摩托车名称
	/// </summary>
	public string Name;
	/// <summary>
	/// 摩托车描述
	/// </summary>
	public string Description;
	/// <summary>
	/// 摩托车类型
	/// </summary>
	public MotorClass Class;//摩托车类型
	/// <summary>
	/// 摩托车状态
	/// </summary>
	public MotorState State;//摩托车状态

    public int Gold;
    public int GoldEvo;
    public Task Task;//任务
    public int Sort;

	public MotorData()
	{
	}

	/// <summary>
	/// 初始化摩托车基本信息
	/// </summary>
	/// <param name="id"></param>
	/// <param name="pid"></param>
	/// <param name="nid"></param>
	/// <param name="tid"></param>
	/// <param name="name"></param>
	/// <param name="description"></param>
	/// <param name="rclass"></param>
	/// <param name="sta"></param>
	/// <param name="sort"></param>
	/// <param name="gold"></param>
	/// <param name="goldevo"></param>
	public MotorData(int id, int pid, int nid, int tid, string name, string description, byte rclass, byte sta,
	                 int sort, int gold, int goldevo)
	{
		ID = id;
		PreID = pid;
		NextID = nid;
		TaskID = tid;
		Name = name;
		Description = description;
		// The byte values are cast straight to the enums with no range check.
		Class = (MotorClass)rclass;
		State = (MotorState)sta;
		Sort = sort;
	    Gold = gold;
	    GoldEvo = goldevo;
	}

	/// <summary>
	/// 初始化摩托车基本信息
	/// </summary>
	/// <param name="id">ID string</param>
	/// <param name="pid">PID string</param>
	/// <param name="nid">NID string</param>
	/// <param name="tid">TID string</param>
	/// <param name="name">Name string</param>
	/// <param name="description">Description string</param>
	/// <param name="rclass">RClass string</param>
	/// <param name="sta">State string</param>
	/// <param name="sort"></param>
	/// <param name="gold"></param>
	/// <param name="goldevo"></param>
	public MotorData(string id, string pid, string nid, string tid, string name, string description, string rclass,
	                 string sta, string sort, int gold, int goldevo) : this(int.Parse(id), int.Parse(pid), int.Parse(nid),
		int.Parse(tid), name, description, byte.Parse(rclass), byte.Parse(sta), int.Parse(sort), gold, goldevo)
	{
	}

	/// <summary>
	/// 等级参数
	/// </summary>
	public class LvData
	{
		public byte level;//等级

		public int gold;
		public float UpSpeed;//加速参数
		public int TopSpeed;//最高时速
		public float Oil;//续航里程
		public ushort Mass;
		/// <summary>
		/// 等级数据
		/// </summary>
		/// <param name="lv"></param>
		/// <param name="gd"></param>
		/// <param name="us"></param>
		/// <param name="ts"></param>
		/// <param name="oil"></param>
		public LvData(byte lv, int gd, string us, string ts, string oil)
		{
		    level = lv;
		    gold = gd;
			UpSpeed = float.Parse(us);
			TopSpeed = int.Parse(ts);
			Oil = float.Parse(oil);
		}
	}

    /// <summary>
    /// 等级参数
    /// </summary>
    public LvData[] Lvs;
    public byte LvUPSpeed;//加速时间
    public byte LvTopSpeed;//最高时速
    public byte LvOil;//续航里程

	/// <summary>
	/// 读表设置摩托车等级
	/// </summary>
	/// <param name="lvstr">LVSTR string</param>
	public void SetLvStr(string lvstr)
	{
		// Expects at least three dash-separated byte values, e.g. "2-1-3"; anything after the
		// third is ignored, and fewer parts throw.
		String[] str = lvstr.Split('-');

		LvUPSpeed = byte.Parse(str[0]);
		LvTopSpeed = byte.Parse(str[1]);
		LvOil = byte.Parse(str[2]);
	}

    /// <summary>
    /// 设置摩托车性能参数
    /// </summary>
    /// <param name="racer"></param>
    public void LoadRacer(Motor racer)
    {
        // Each stat has its own level, so the three stats may read from different rows of Lvs;
        // every level must be a valid index into Lvs.
        racer.UpSpeed = Lvs[LvUPSpeed].UpSpeed;
        racer.TopSpeed = Lvs[LvTopSpeed].TopSpeed;
		racer.Oil = Lvs[LvOil].Oil;
    }

	public float GetAcceleration()
	{
		return Lvs[LvUPSpeed].UpSpeed;
	}

	public float GetMaxSpeed()
	{
		return Lvs[LvTopSpeed].TopSpeed;
	}

	public float GetOil()
	{
		return Lvs[LvOil].Oil;
	}

    public ushort GetMass()
    {
        // Mass is read only from the first level row, so it does not change with upgrades.
        return Lvs[0].Mass;
    }

    public int CompareTo(MotorData target)
    {
        // Orders bikes by Sort ascending; equal Sort values compare as equal, so their relative
        // order after a sort is not fixed.
        return Sort == target.Sort ? 0 : Sort > target.Sort ? 1 : -1;
    }

    public string GetLvStr()
    {
        // Writes the three levels plus a trailing "-0", e.g. levels 2, 1, 3 give "2-1-3-0";
        // SetLvStr reads the first three parts back.
        return string.Format("{0}-{1}-{2}-0", LvUPSpeed, LvTopSpeed, LvOil);
    }

    public override string ToString()
    {
        // Reads Lvs.Length, so this throws if Lvs has not been assigned.
        return "ID=" + ID + "/" + PreID + "/" + NextID + " TaskID=" + TaskID + " Name=" + Name + " Des=" + Description + " Class=" + Class + " State=" + State + " Lvs=" + Lvs.Length;
    }
}
