// Replacement of the middleware server (Service Broker): its in-memory data and the business rules of every call.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using BradeRex;
using BxServiceBroker.Admin.Data;
using BxServiceCommon.Data;
using Newtonsoft.Json;

namespace StubServer
{
	public class StoreException : Exception
	{
		public int Status { get; }
		public StoreException(int status, string message) : base(message) { Status = status; }
	}

	public class ProductionOrder
	{
		public int DocEntry { get; set; }
		public int DocNum { get; set; }
		public string ProductCode { get; set; }
		public decimal PlannedQuantity { get; set; }
		public decimal CompletedQuantity { get; set; }
		public string Warehouse { get; set; }
		public DateTime DueDate { get; set; }
	}

	// An operation (resource line) of a production order, with its machines or labors, materials and by-products per product unit.
	public class Operation : ProductionOrderResource
	{
		public List<string> Machines { get; set; } = new List<string>();
		public List<int> Labors { get; set; } = new List<int>();
		public List<JobMaterial> Materials { get; set; } = new List<JobMaterial>();
		public List<JobProduct> ByProducts { get; set; } = new List<JobProduct>();
		public bool Finished { get; set; }
	}

	public class StockEntry { public string Item { get; set; } public string Warehouse { get; set; } public decimal Quantity { get; set; } }
	public class SerialEntry { public string Item { get; set; } public string Warehouse { get; set; } public string Number { get; set; } public int SystemSerial { get; set; } public bool Available { get; set; } = true; }
	public class BatchEntry { public string Item { get; set; } public string Warehouse { get; set; } public string Number { get; set; } public decimal Quantity { get; set; } }
	public class Booking { public int EmployeeID { get; set; } public DateTime Day { get; set; } public int Minutes { get; set; } }

	// A job as the server keeps it: the last posted values plus its state (Precreated, Running, Closed).
	public class StoredJob : Job
	{
		public string Status { get; set; } = "Precreated";
		public bool IsSetup { get; set; }
		public JobTypes LastJobType { get; set; }
		public DateTime LastJobDate { get; set; }
		public TimeSpan LastJobTime { get; set; }
	}

	public class Data
	{
		public string ServerName { get; set; }
		public List<BrokerDatabaseEntry> Companies { get; set; } = new List<BrokerDatabaseEntry>();
		public AdminInfo AdminInfo { get; set; } = new AdminInfo();
		public Configuration Configuration { get; set; } = new Configuration();
		public List<Employee> Employees { get; set; } = new List<Employee>();
		public List<Warehouse> Warehouses { get; set; } = new List<Warehouse>();
		public List<Item> Items { get; set; } = new List<Item>();
		public List<Item> Machines { get; set; } = new List<Item>();
		public List<ProductionOrder> ProductionOrders { get; set; } = new List<ProductionOrder>();
		public List<Operation> Operations { get; set; } = new List<Operation>();
		public List<StockEntry> Stock { get; set; } = new List<StockEntry>();
		public List<SerialEntry> Serials { get; set; } = new List<SerialEntry>();
		public List<BatchEntry> Batches { get; set; } = new List<BatchEntry>();
		public List<StoredJob> Jobs { get; set; } = new List<StoredJob>();
		public List<Booking> Bookings { get; set; } = new List<Booking>();
		public List<Job> Postings { get; set; } = new List<Job>();
		public CustomizationData Customization { get; set; } = new CustomizationData();
		public List<UserQuery> UserQueries { get; set; } = new List<UserQuery>();
		public List<PrintLayout> PrintLayouts { get; set; } = new List<PrintLayout>();
		public List<Printout> Printouts { get; set; } = new List<Printout>();
	}

	public class Store
	{
		public Data Data { get; private set; }
		public List<StoredJob> Jobs { get { lock (this) return Data.Jobs.ToList(); } }
		public List<Job> Postings { get { lock (this) return Data.Postings.ToList(); } }

		public Store(string seedFile)
		{
			Data = JsonConvert.DeserializeObject<Data>(File.ReadAllText(seedFile));
			foreach (var op in Data.Operations)
			{
				var po = Order(op);
				op.ID = op.ProductionOrderDocEntry + "-" + op.LineNum;
				op.ProductionOrderDocNum = po.DocNum;
				op.MainProductCode = po.ProductCode;
				op.MainProductName = ItemOrNull(po.ProductCode)?.Name;
				op.DueDate = po.DueDate;
				op.JobPlannedQuantity = po.PlannedQuantity;
				op.PlannedQuantity = op.BaseQuantity * po.PlannedQuantity;
				op.OpenQuantity = Math.Max(0, op.PlannedQuantity - op.CompletedQuantity);
			}
		}

		public static T Clone<T>(object value)
		{
			return JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(value));
		}

		static StoreException Error(string format, params object[] args)
		{
			return new StoreException(400, string.Format(CultureInfo.InvariantCulture, format, args));
		}

		static bool Same(string a, string b)
		{
			return string.Equals(a ?? "", b ?? "", StringComparison.OrdinalIgnoreCase);
		}

		ProductionOrder Order(ProductionOrderResource op) { return Data.ProductionOrders.First(p => p.DocEntry == op.ProductionOrderDocEntry); }
		Item ItemOrNull(string code) { return Data.Items.FirstOrDefault(i => Same(i.Code, code)); }
		Item ItemOf(string code) { return ItemOrNull(code) ?? throw Error("Item {0} does not exist.", code); }
		// A resource id names the operation by its first two parts (DocEntry-LineNum); a third part is the picked activity.
		static string OperationID(string resourceID) { return string.Join("-", (resourceID ?? "").Split('-').Take(2)); }
		Operation Op(string id) { return Data.Operations.FirstOrDefault(o => Same(o.ID, OperationID(id))); }
		Operation OpOf(string id) { return Op(id) ?? throw Error("Operation {0} does not exist.", id); }
		static bool Bookable(Operation op) { return op.IsJobBookingEnabled && !op.Finished; }
		static int EffectiveLabor(int labor, int employee) { return labor != 0 ? labor : employee; }
		static bool InWarehouse(string entry, string warehouse) { return string.IsNullOrEmpty(warehouse) || Same(entry, warehouse); }

		// ---- common ----
		public AdminInfo AdminInfo(string company)
		{
			lock (this)
			{
				var info = Clone<AdminInfo>(Data.AdminInfo);
				info.CompanyName = (Data.Companies.FirstOrDefault(c => Same(c.DatabaseName, company)) ?? Data.Companies.FirstOrDefault())?.CompanyName;
				return info;
			}
		}

		public Configuration Configuration() { lock (this) return Clone<Configuration>(Data.Configuration); }
		public List<BrokerDatabaseEntry> Companies() { lock (this) return Clone<List<BrokerDatabaseEntry>>(Data.Companies); }
		public CustomizationData Customization() { lock (this) return Clone<CustomizationData>(Data.Customization); }
		public int Quits { get; private set; }
		public bool Quit() { lock (this) Quits++; return true; }

		// ---- employees ----
		public Employee Employee(string workerID)
		{
			lock (this)
			{
				var e = Data.Employees.FirstOrDefault(x => Same(x.ExtEmpId, workerID)) ?? Data.Employees.FirstOrDefault(x => x.EmpNumber.ToString(CultureInfo.InvariantCulture) == (workerID ?? "").Trim());
				return e == null ? null : Clone<Employee>(e);
			}
		}

		public List<Employee> Labors(string resourceID)
		{
			lock (this)
			{
				var op = Op(resourceID);
				if (op == null || op.ResourceType != ResourceTypes.Labor)
					return new List<Employee>();
				return Clone<List<Employee>>(Data.Employees.Where(e => op.Labors.Contains(e.EmpNumber)));
			}
		}

		// ---- items, stock, serial and batch numbers ----
		public List<Item> FixedAssets(string resourceID)
		{
			lock (this)
			{
				var op = Op(resourceID);
				if (op == null || op.ResourceType != ResourceTypes.Machine)
					return new List<Item>();
				return Clone<List<Item>>(Data.Machines.Where(m => op.Machines.Contains(m.Code)));
			}
		}

		decimal StockOf(Item item, string warehouse)
		{
			if (item.IsSerial)
				return Data.Serials.Count(s => s.Available && Same(s.Item, item.Code) && InWarehouse(s.Warehouse, warehouse));
			if (item.IsBatch)
				return Data.Batches.Where(b => Same(b.Item, item.Code) && InWarehouse(b.Warehouse, warehouse)).Sum(b => b.Quantity);
			return Data.Stock.Where(s => Same(s.Item, item.Code) && InWarehouse(s.Warehouse, warehouse)).Sum(s => s.Quantity);
		}

		Item ItemWithStock(Item item, string warehouse)
		{
			var copy = Clone<Item>(item);
			copy.InStock = (int)StockOf(item, warehouse);
			return copy;
		}

		public Item Item(string code)
		{
			lock (this)
			{
				var item = ItemOrNull(code);
				return item == null ? null : ItemWithStock(item, null);
			}
		}

		public List<Item> ItemsInWarehouse(string warehouse)
		{
			lock (this)
				return Data.Items.Select(i => ItemWithStock(i, warehouse)).Where(i => !string.IsNullOrEmpty(warehouse) && i.InStock > 0).ToList();
		}

		public List<Warehouse> Warehouses() { lock (this) return Clone<List<Warehouse>>(Data.Warehouses); }

		public SerialBatchNumber Serial(string itemCode, string number, string warehouse)
		{
			lock (this)
			{
				var s = Data.Serials.FirstOrDefault(x => x.Available && Same(x.Item, itemCode) && Same(x.Number, number) && InWarehouse(x.Warehouse, warehouse));
				return s == null ? null : new SerialBatchNumber() { Number = s.Number, Warehouse = s.Warehouse, AvailableQuantity = 1, SystemSerial = s.SystemSerial };
			}
		}

		public List<SerialBatchNumber> Batches(string itemCode, string warehouse)
		{
			lock (this)
				return Data.Batches.Where(b => b.Quantity > 0 && Same(b.Item, itemCode) && InWarehouse(b.Warehouse, warehouse))
					.GroupBy(b => b.Number.ToUpperInvariant()).Select(g => g.First())
					.Select(b => new SerialBatchNumber() { Number = b.Number, Warehouse = b.Warehouse, AvailableQuantity = b.Quantity }).ToList();
		}

		public List<SerialBatchNumber> NewBatch(decimal quantity)
		{
			lock (this)
				return new List<SerialBatchNumber>() { new SerialBatchNumber() { Number = NewBatchNumber(), AvailableQuantity = quantity, SelectedQuantity = quantity } };
		}

		string NewBatchNumber()
		{
			string prefix = "B" + DateTime.UtcNow.ToString("yyMMdd", CultureInfo.InvariantCulture) + "-";
			int n = 1;
			while (Data.Batches.Any(b => Same(b.Number, prefix + n)))
				n++;
			return prefix + n;
		}

		// ---- production order resources ----
		public ProductionOrderResource Resource(string resourceID)
		{
			lock (this)
			{
				var op = Op(resourceID);
				if (op == null)
					return null;
				var r = Clone<ProductionOrderResource>(op);
				r.IsJobBookingEnabled = Bookable(op);
				return r;
			}
		}

		public List<ProductionOrderResource> RunningJobs(int employeeID)
		{
			lock (this)
			{
				var list = new List<ProductionOrderResource>();
				foreach (var job in Data.Jobs.Where(j => j.Status == "Running" && j.EmployeeID == employeeID))
				{
					var r = Clone<ProductionOrderResource>(OpOf(job.ProductionOrderResourceID));
					r.ActivityCode = r.LastJobID = job.ID;
					r.LastJobType = job.LastJobType;
					r.LastJobDate = job.LastJobDate;
					r.LastJobTime = job.LastJobTime;
					r.MachineCode = job.MachineCode;
					r.LaborEmpNum = job.LaborEmpNum;
					r.Notes = job.Comment;
					list.Add(r);
				}
				return list;
			}
		}

		public List<ProductionOrderResource> AvailableResources(string user)
		{
			lock (this)
			{
				var list = Data.Operations.Where(Bookable).Select(o => Clone<ProductionOrderResource>(o)).ToList();
				int employee;
				int.TryParse(user, NumberStyles.Integer, CultureInfo.InvariantCulture, out employee);
				foreach (var job in Data.Jobs.Where(j => j.Status == "Precreated" && (j.EmployeeID == 0 || employee == 0 || j.EmployeeID == employee)))
				{
					var op = Op(job.ProductionOrderResourceID);
					if (op == null || !Bookable(op))
						continue;
					var r = Clone<ProductionOrderResource>(op);
					r.ActivityCode = job.ID;
					r.StartDate = job.DateFrom;
					r.StartTime = job.TimeFrom;
					r.Duration = Math.Max(0, (int)((job.DateTo.Date + job.TimeTo) - (job.DateFrom.Date + job.TimeFrom)).TotalMinutes).ToString(CultureInfo.InvariantCulture);
					r.Notes = job.Comment;
					list.Add(r);
				}
				return list;
			}
		}

		// The resource picker's query: its switches (CheckToday: tasks planned for today, CheckMyOpenJobs: my running jobs, CheckMyTasks: tasks assigned to me) narrow the list.
		public List<ProductionOrderResource> FilteredResources(string user, UserQueryRequest request)
		{
			Func<string, string> value = name => request?.Parameters?.FirstOrDefault(p => p.Name == name)?.Value;
			Func<string, bool> on = name => { bool b; return bool.TryParse(value(name), out b) && b; };
			int employee;
			if (!int.TryParse(value("Employee.EmpNumber"), NumberStyles.Integer, CultureInfo.InvariantCulture, out employee))
				int.TryParse(user, NumberStyles.Integer, CultureInfo.InvariantCulture, out employee);
			var list = AvailableResources(employee.ToString(CultureInfo.InvariantCulture));
			lock (this)
				return list.Where(r => (!on("CheckToday") || r.ActivityCode > 0 && r.StartDate.Date == DateTime.Today)
					&& (!on("CheckMyOpenJobs") || Running(r.ID).Any(j => j.EmployeeID == employee))
					&& (!on("CheckMyTasks") || r.ActivityCode > 0 && Data.Jobs.Any(j => j.ID == r.ActivityCode && j.EmployeeID == employee))).ToList();
		}

		// ---- materials, by-products, main product ----
		static bool IsSetupType(JobTypes type) { return type == JobTypes.StartSetup || type == JobTypes.PartialSetup || type == JobTypes.CompletedSetup; }

		public List<JobMaterial> Materials(string resourceID, JobTypes jobType, decimal productQuantity)
		{
			lock (this)
			{
				var op = OpOf(resourceID);
				if (IsSetupType(jobType))
					return new List<JobMaterial>();
				return op.Materials.Select((m, i) =>
				{
					var item = ItemOf(m.ItemCode);
					return new JobMaterial() { ItemCode = item.Code, ItemName = item.Name, IsSerial = item.IsSerial, IsBatch = item.IsBatch, InventoryUoM = item.UoM,
						PlannedQuantity = m.PlannedQuantity * productQuantity, SerialBatchNumbers = new List<JobSerialBatch>(),
						WarehouseCode = m.WarehouseCode ?? item.DefaultWarehouseCode, LineNum = i, VisOrder = i };
				}).ToList();
			}
		}

		JobProduct Product(Item item, decimal planned, decimal completed, string warehouse, int line)
		{
			return new JobProduct() { ProductCode = item.Code, ProductName = item.Name, IsSerial = item.IsSerial, IsBatch = item.IsBatch, InventoryUoM = item.UoM,
				PlannedQuantity = planned, CompletedQuantity = completed, SerialBatchNumbers = new List<JobSerialBatch>(), Warehouse = warehouse, LineNum = line, VisOrder = line };
		}

		public List<JobProduct> ByProducts(string resourceID, JobTypes jobType, decimal completedQuantity)
		{
			lock (this)
			{
				var op = OpOf(resourceID);
				if (IsSetupType(jobType))
					return new List<JobProduct>();
				return op.ByProducts.Select((p, i) =>
				{
					var item = ItemOf(p.ProductCode);
					return Product(item, p.PlannedQuantity * completedQuantity, 0, p.Warehouse ?? item.DefaultWarehouseCode, i);
				}).ToList();
			}
		}

		public JobProduct MainProduct(string resourceID, JobTypes jobType, decimal completedQuantity)
		{
			lock (this)
			{
				var po = Order(OpOf(resourceID));
				var open = IsSetupType(jobType) ? 0 : Math.Max(0, po.PlannedQuantity - po.CompletedQuantity);
				var product = Product(ItemOf(po.ProductCode), completedQuantity > 0 ? completedQuantity : open, completedQuantity, po.Warehouse, 0);
				product.IsMainProduct = true;
				return product;
			}
		}

		// ---- jobs ----
		IEnumerable<StoredJob> Running(string resourceID)
		{
			return Data.Jobs.Where(j => j.Status == "Running" && Same(j.ProductionOrderResourceID, OperationID(resourceID)));
		}

		// The running job of this employee on the operation with that machine and labor (labor 0: the employee).
		StoredJob RunningFor(string resourceID, int employeeID, string assetCode, int laborNumber)
		{
			return Running(resourceID).FirstOrDefault(j => j.EmployeeID == employeeID && Same(j.MachineCode, assetCode)
				&& EffectiveLabor(j.LaborEmpNum, j.EmployeeID) == EffectiveLabor(laborNumber, employeeID));
		}

		public Job JobByCode(int id)
		{
			lock (this)
			{
				var job = Data.Jobs.FirstOrDefault(j => j.ID == id);
				return job == null ? null : Clone<Job>(job);
			}
		}

		public bool IsJobAlreadyStarted(string resourceID, int employeeID, string assetCode, int laborNumber)
		{
			lock (this)
				return RunningFor(resourceID, employeeID, assetCode, laborNumber) != null;
		}

		public bool HasJobSetupOpen(string resourceID, string assetCode, int laborNumber)
		{
			lock (this)
				return Running(resourceID).Any(j => j.IsSetup && Same(j.MachineCode, assetCode)
					&& (laborNumber == 0 || !string.IsNullOrEmpty(assetCode) || EffectiveLabor(j.LaborEmpNum, j.EmployeeID) == laborNumber));
		}

		public bool HasJobSetup(string resourceID)
		{
			lock (this)
				return Data.Jobs.Any(j => j.IsSetup && j.Status != "Precreated" && Same(j.ProductionOrderResourceID, OperationID(resourceID)));
		}

		public bool HasPrecreatedJob(string operationID, int employeeID)
		{
			lock (this)
			{
				int cut = (operationID ?? "").LastIndexOf('-'), id;
				if (cut < 0 || !int.TryParse(operationID.Substring(cut + 1), NumberStyles.Integer, CultureInfo.InvariantCulture, out id))
					return false;
				string resourceID = operationID.Substring(0, cut);
				return Data.Jobs.Any(j => j.ID == id && j.Status == "Precreated" && Same(j.ProductionOrderResourceID, resourceID)
					&& (j.EmployeeID == 0 || j.EmployeeID == employeeID));
			}
		}

		public int MinutesOn(int employeeID, DateTime date)
		{
			lock (this)
				return Data.Bookings.Where(b => b.EmployeeID == employeeID && b.Day == date.Date).Sum(b => b.Minutes);
		}

		int NewJobID() { return Data.Jobs.Select(j => j.ID).DefaultIfEmpty(0).Max() + 1; }

		public Job CreateOrUpdateJob(Job job)
		{
			lock (this)
			{
				if (job == null)
					throw Error("No job was sent.");
				string backup = JsonConvert.SerializeObject(Data);
				try
				{
					var result = Post(job);
					Data.Postings.Add(result);
					return result;
				}
				catch
				{
					Data = JsonConvert.DeserializeObject<Data>(backup);
					throw;
				}
			}
		}

		Job Post(Job job)
		{
			var op = OpOf(job.ProductionOrderResourceID);
			var type = job.JobType;
			bool known = Enum.IsDefined(typeof(JobTypes), type);
			bool isSetup = known && IsSetupType(type);
			DateTime posting = job.Date.Date + job.Time;
			if (job.IsSimpleWorkTimeMode)
				return BookHours(job, op);
			bool start = known ? (type == JobTypes.StartSetup || type == JobTypes.StartJob) : (job.IsNew || job.ID <= 0);
			if (start)
				return Start(job, op, isSetup);
			var running = Data.Jobs.FirstOrDefault(j => j.ID == job.ID && job.ID > 0 && j.Status == "Running")
				?? RunningFor(op.ID, job.EmployeeID, job.MachineCode, job.LaborEmpNum);
			if (running == null)
				throw Error("No running job found for operation {0} and employee {1}.", op.ID, job.EmployeeID);
			bool complete = known ? (type == JobTypes.CompletedSetup || type == JobTypes.CompletedJob) : job.IsFinished;
			PostQuantities(job, op, running.IsSetup);
			AddBooking(running, posting.Date, (int)Math.Round(Math.Max(0, (posting - (running.LastJobDate.Date + running.LastJobTime)).TotalMinutes)));
			running.LastJobType = running.IsSetup ? JobTypes.PartialSetup : JobTypes.PartialJob;
			running.LastJobDate = job.Date;
			running.LastJobTime = job.Time;
			running.CompletionRatio = job.CompletionRatio;
			running.Comment = job.Comment ?? running.Comment;
			running.IsFinished = job.IsFinished;
			if (complete || job.IsFinished)
				running.Status = "Closed";
			if (job.IsFinished)
				op.Finished = true;
			return Result(job, running.ID);
		}

		static Job Result(Job job, int id)
		{
			var result = Clone<Job>(job);
			result.ID = id;
			return result;
		}

		// The precreated activity the posted job names (none for a new job).
		StoredJob Precreated(Job job, Operation op)
		{
			if (job.ID <= 0)
				return null;
			var pre = Data.Jobs.FirstOrDefault(j => j.ID == job.ID && j.Status == "Precreated" && Same(j.ProductionOrderResourceID, op.ID));
			if (pre == null)
				throw Error("Activity {0} was not found for operation {1}.", job.ID, op.ID);
			if (pre.EmployeeID != 0 && pre.EmployeeID != job.EmployeeID)
				throw Error("Activity {0} is assigned to another employee.", job.ID);
			return pre;
		}

		Job Start(Job job, Operation op, bool isSetup)
		{
			if (!Bookable(op))
				throw Error("Booking on operation {0} is not allowed.", op.ID);
			if (IsJobAlreadyStarted(op.ID, job.EmployeeID, job.MachineCode, job.LaborEmpNum))
				throw Error("A job on operation {0} is already running for employee {1}.", op.ID, job.EmployeeID);
			if (!isSetup && HasJobSetupOpen(op.ID, job.MachineCode, 0))
				throw Error("Please first close the setup job of operation {0}.", op.ID);
			if (!isSetup && Data.Configuration.EnforcePlannedSetups && op.SetupPlannedQuantity > 0 && !HasJobSetup(op.ID))
				throw Error("A setup of operation {0} is required before starting the job.", op.ID);
			StoredJob pre = Precreated(job, op), stored = Replace(pre, job, "Running");
			if (string.IsNullOrEmpty(job.Comment))
				stored.Comment = pre?.Comment;
			stored.IsSetup = isSetup;
			stored.LastJobType = isSetup ? JobTypes.StartSetup : JobTypes.StartJob;
			stored.LastJobDate = job.Date;
			stored.LastJobTime = job.Time;
			return Result(job, stored.ID);
		}

		// Stores the posted job with that status in place of the precreated activity, or under a new id.
		StoredJob Replace(StoredJob pre, Job job, string status)
		{
			var stored = Clone<StoredJob>(job);
			stored.ID = pre?.ID ?? NewJobID();
			stored.Status = status;
			Data.Jobs.Remove(pre);
			Data.Jobs.Add(stored);
			return stored;
		}

		Job BookHours(Job job, Operation op)
		{
			if (!Bookable(op))
				throw Error("Booking on operation {0} is not allowed.", op.ID);
			StoredJob stored = Replace(Precreated(job, op), job, "Closed");
			PostQuantities(job, op, false);
			DateTime from = job.DateFrom.Date + job.TimeFrom, to = job.DateTo.Date + job.TimeTo;
			int minutes = to > from ? (int)Math.Round((to - from).TotalMinutes)
				: (int)Math.Round(job.CompletedResourceQty * job.TimePerResource / Math.Max(1, job.ResourcePerTime) / 60m);
			AddBooking(stored, job.DateFrom.Date, minutes);
			if (job.IsFinished)
				op.Finished = true;
			return Result(job, stored.ID);
		}

		void AddBooking(StoredJob job, DateTime day, int minutes)
		{
			Data.Bookings.Add(new Booking() { EmployeeID = job.EmployeeID, Day = day.Date, Minutes = minutes });
		}

		// Books the quantities of a partial, complete or book-hours posting: products and by-products into stock, materials out of it.
		void PostQuantities(Job job, Operation op, bool isSetup)
		{
			if (!isSetup)
			{
				op.CompletedQuantity += job.CompletedResourceQty;
				op.OpenQuantity = Math.Max(0, op.PlannedQuantity - op.CompletedQuantity);
			}
			var po = Order(op);
			if (job.MainProduct != null && job.MainProduct.CompletedQuantity > 0)
			{
				Receive(ItemOf(job.MainProduct.ProductCode ?? po.ProductCode), job.MainProduct.Warehouse ?? po.Warehouse, job.MainProduct.CompletedQuantity, job.MainProduct.SerialBatchNumbers);
				po.CompletedQuantity += job.MainProduct.CompletedQuantity;
			}
			foreach (var p in (job.ByProducts ?? new List<JobProduct>()).Where(p => p.CompletedQuantity > 0))
			{
				var item = ItemOf(p.ProductCode);
				Receive(item, p.Warehouse ?? item.DefaultWarehouseCode, p.CompletedQuantity, p.SerialBatchNumbers);
			}
			foreach (var m in (job.Materials ?? new List<JobMaterial>()))
			{
				var item = ItemOf(m.ItemCode);
				if (m.IsNew && !op.Materials.Any(x => Same(x.ItemCode, item.Code)))
				{
					if (!Data.Configuration.CanInsertNewMaterialsIntoPOs)
						throw Error("New materials may not be added to production orders.");
					op.Materials.Add(new JobMaterial() { ItemCode = item.Code, WarehouseCode = m.WarehouseCode });
				}
				if (m.Quantity > 0)
					Issue(item, m.WarehouseCode ?? item.DefaultWarehouseCode, m.Quantity, m.SerialBatchNumbers);
			}
		}

		static List<JobSerialBatch> Rows(List<JobSerialBatch> rows)
		{
			return (rows ?? new List<JobSerialBatch>()).Where(r => !string.IsNullOrEmpty(r.SerialBatchNumber) || r.SystemSerial > 0).ToList();
		}

		static int WholeCount(Item item, decimal quantity)
		{
			if (quantity != decimal.Truncate(quantity))
				throw Error("The quantity {0} of serial item {1} must be a whole number.", quantity, item.Code);
			return (int)quantity;
		}

		void Receive(Item item, string warehouse, decimal quantity, List<JobSerialBatch> sent)
		{
			var rows = Rows(sent);
			if (item.IsSerial)
			{
				int count = WholeCount(item, quantity);
				int next = Data.Serials.Select(s => s.SystemSerial).DefaultIfEmpty(0).Max() + 1;
				if (rows.Count == 0)
					for (int i = 0; i < count; i++)
					{
						string number = item.Code + "-" + (next + i);
						rows.Add(new JobSerialBatch() { SerialBatchNumber = number, Quantity = 1 });
					}
				if (rows.Count != count)
					throw Error("{0} serial numbers were given for {1} pieces of {2}.", rows.Count, count, item.Code);
				foreach (var row in rows)
				{
					if (Data.Serials.Any(s => Same(s.Item, item.Code) && Same(s.Number, row.SerialBatchNumber)))
						throw Error("Serial number {0} already exists for item {1}.", row.SerialBatchNumber, item.Code);
					Data.Serials.Add(new SerialEntry() { Item = item.Code, Warehouse = warehouse, Number = row.SerialBatchNumber, SystemSerial = next++ });
				}
			}
			else if (item.IsBatch)
			{
				if (rows.Count == 0)
					rows.Add(new JobSerialBatch() { SerialBatchNumber = NewBatchNumber(), Quantity = quantity });
				if (rows.Sum(r => r.Quantity) != quantity)
					throw Error("The batch quantities ({0}) do not match the quantity {1} of {2}.", rows.Sum(r => r.Quantity), quantity, item.Code);
				foreach (var row in rows)
				{
					var batch = Batch(item, warehouse, row.SerialBatchNumber);
					if (batch == null)
						Data.Batches.Add(batch = new BatchEntry() { Item = item.Code, Warehouse = warehouse, Number = row.SerialBatchNumber });
					batch.Quantity += row.Quantity;
				}
			}
			else
				AddStock(item, warehouse, quantity);
		}

		BatchEntry Batch(Item item, string warehouse, string number)
		{
			return Data.Batches.FirstOrDefault(b => Same(b.Item, item.Code) && Same(b.Warehouse, warehouse) && Same(b.Number, number));
		}

		void AddStock(Item item, string warehouse, decimal quantity)
		{
			var stock = Data.Stock.FirstOrDefault(s => Same(s.Item, item.Code) && Same(s.Warehouse, warehouse));
			if (stock == null)
				Data.Stock.Add(stock = new StockEntry() { Item = item.Code, Warehouse = warehouse });
			stock.Quantity += quantity;
		}

		void Issue(Item item, string warehouse, decimal quantity, List<JobSerialBatch> sent)
		{
			var rows = Rows(sent);
			if (item.IsSerial)
			{
				int count = WholeCount(item, quantity);
				var available = Data.Serials.Where(s => s.Available && Same(s.Item, item.Code) && Same(s.Warehouse, warehouse)).ToList();
				var serials = rows.Count == 0
					? available.OrderBy(s => s.SystemSerial).Take(count).ToList()
					: rows.Select(r => available.FirstOrDefault(s => r.SystemSerial > 0 ? s.SystemSerial == r.SystemSerial : Same(s.Number, r.SerialBatchNumber))
						?? throw Error("Serial number {0} of item {1} is not available in warehouse {2}.", r.SerialBatchNumber, item.Code, warehouse)).ToList();
				int distinct = serials.Distinct().Count();
				if (serials.Count != count || distinct != count)
					throw Error("{0} serial numbers were given for {1} pieces of {2} in warehouse {3}.", distinct, count, item.Code, warehouse);
				serials.ForEach(s => s.Available = false);
			}
			else if (item.IsBatch)
			{
				if (rows.Count == 0)
				{
					decimal left = quantity;
					foreach (var b in Data.Batches.Where(b => b.Quantity > 0 && Same(b.Item, item.Code) && Same(b.Warehouse, warehouse)).ToList())
					{
						decimal take = Math.Min(left, b.Quantity);
						if (take > 0)
							rows.Add(new JobSerialBatch() { SerialBatchNumber = b.Number, Quantity = take });
						left -= take;
					}
				}
				if (rows.Sum(r => r.Quantity) != quantity)
					throw Error("The batch quantities ({0}) do not match the quantity {1} of {2} in warehouse {3}.", rows.Sum(r => r.Quantity), quantity, item.Code, warehouse);
				foreach (var row in rows)
				{
					var batch = Batch(item, warehouse, row.SerialBatchNumber);
					if (batch == null || batch.Quantity < row.Quantity)
						throw Error("Batch {0} of item {1} has not enough quantity in warehouse {2}.", row.SerialBatchNumber, item.Code, warehouse);
					batch.Quantity -= row.Quantity;
				}
			}
			else
			{
				if (StockOf(item, warehouse) < quantity)
					throw Error("Not enough stock of item {0} in warehouse {1}.", item.Code, warehouse);
				AddStock(item, warehouse, -quantity);
			}
		}
	}
}
