/*
 * Maps project, quote, document, employee and supplier entities onto a SQL Server database through
 * Entity Framework Core. One context type exposes a queryable set per entity, and OnModelCreating
 * sets the parts of the schema that EF conventions would not infer on their own. Those parts are
 * non-Unicode string columns, explicit key and constraint names, composite keys on join entities,
 * unique indexes on line-item codes, three keyless view mappings and the delete behaviour of
 * several relationships. A caller either passes options in, usually from dependency injection, or
 * uses the parameterless constructor, in which case OnConfiguring falls back to a built-in SQL
 * Server connection.
 */
using Microsoft.EntityFrameworkCore;

namespace WelteLin.Models
{
    /// <summary>
    /// Each instance tracks the entities it loads and writes pending changes back on SaveChanges. A
    /// DbContext is not thread-safe, so give each request or unit of work its own instance rather
    /// than sharing one.
    /// </summary>
    public class AppDBContext : DbContext
    {
        /// <summary>
        /// Leaves the options empty, so OnConfiguring has to supply the provider and connection.
        /// This is the path taken when code creates the context with new instead of resolving it
        /// from dependency injection.
        /// </summary>
        public AppDBContext()
        {
        }

        /// <summary>
        /// Receives options built elsewhere, typically by AddDbContext. If those options already
        /// name a provider, IsConfigured is true and OnConfiguring leaves them untouched.
        /// </summary>
        public AppDBContext(DbContextOptions<AppDBContext> options)
            : base(options)
        {
        }

        /// <summary>
        /// The set properties are virtual so a subclass or test double can override them. EF Core
        /// discovers them by type and assigns them when the context is constructed, so they are not
        /// null in normal use.
        /// </summary>
        public virtual DbSet<AcceptanceDocument> AcceptanceDocument { get; set; }
        public virtual DbSet<AcceptanceSchedule> AcceptanceSchedule { get; set; }
        /// <summary>
        /// AllQuoteLineItems, GetLineItemPrices and ReadUserLogin are mapped below as keyless
        /// views. Their sets can be queried, but rows read from them cannot be inserted, updated or
        /// deleted through SaveChanges.
        /// </summary>
        public virtual DbSet<AllQuoteLineItems> AllQuoteLineItems { get; set; }
        public virtual DbSet<AsBuilt> AsBuilt { get; set; }
        public virtual DbSet<Client> Client { get; set; }
        public virtual DbSet<ClientPurchaseOrder> ClientPurchaseOrder { get; set; }
        public virtual DbSet<ClientQuote> ClientQuote { get; set; }
        public virtual DbSet<ClientQuoteLineItem> ClientQuoteLineItem { get; set; }
        public virtual DbSet<CommissionDocument> CommissionDocument { get; set; }
        public virtual DbSet<CompanyInformation> CompanyInformation { get; set; }
        public virtual DbSet<CompletionPhoto> CompletionPhoto { get; set; }
        public virtual DbSet<ComplianceDocument> ComplianceDocument { get; set; }
        public virtual DbSet<ConstructionPhoto> ConstructionPhoto { get; set; }
        public virtual DbSet<Drawing> Drawing { get; set; }
        public virtual DbSet<DrawingType> DrawingType { get; set; }
        public virtual DbSet<Employee> Employee { get; set; }
        public virtual DbSet<EmployeeComplianceDoc> EmployeeComplianceDoc { get; set; }
        public virtual DbSet<EmployeeHealthAndSafety> EmployeeHealthAndSafety { get; set; }
        public virtual DbSet<EmployeeSkill> EmployeeSkill { get; set; }
        public virtual DbSet<EmployeeTeam> EmployeeTeam { get; set; }
        public virtual DbSet<EmployeeType> EmployeeType { get; set; }
        public virtual DbSet<GetLineItemPrices> GetLineItemPrices { get; set; }
        public virtual DbSet<HealthAndSafety> HealthAndSafety { get; set; }
        public virtual DbSet<HealthAndSafetyType> HealthAndSafetyType { get; set; }
        public virtual DbSet<Invoice> Invoice { get; set; }
        public virtual DbSet<InvoiceType> InvoiceType { get; set; }
        public virtual DbSet<LineItem> LineItem { get; set; }
        public virtual DbSet<PackageType> PackageType { get; set; }
        public virtual DbSet<Price> Price { get; set; }
        public virtual DbSet<Project> Project { get; set; }
        public virtual DbSet<ProjectStatus> ProjectStatus { get; set; }
        public virtual DbSet<ProofOfPayment> ProofOfPayment { get; set; }
        public virtual DbSet<RadioFrequencyReport> RadioFrequencyReport { get; set; }
        public virtual DbSet<ReadUserLogin> ReadUserLogin { get; set; }
        public virtual DbSet<SiteProgressDescription> SiteProgressDescription { get; set; }
        public virtual DbSet<SiteSignOff> SiteSignOff { get; set; }
        public virtual DbSet<SiteType> SiteType { get; set; }
        public virtual DbSet<Skill> Skill { get; set; }
        public virtual DbSet<Snag> Snag { get; set; }
        public virtual DbSet<Supplier> Supplier { get; set; }
        public virtual DbSet<SupplierQuote> SupplierQuote { get; set; }
        public virtual DbSet<SupplierQuoteLineItem> SupplierQuoteLineItem { get; set; }
        public virtual DbSet<SupplierQuotePurchaseOrder> SupplierQuotePurchaseOrder { get; set; }
        public virtual DbSet<Team> Team { get; set; }
        public virtual DbSet<TeamConstructionSite> TeamConstructionSite { get; set; }
        public virtual DbSet<TssAttendee> TssAttendee { get; set; }
        public virtual DbSet<TssPhoto> TssPhoto { get; set; }
        public virtual DbSet<UnitType> UnitType { get; set; }
        public virtual DbSet<UserLogin> UserLogin { get; set; }
        /// <summary>
        /// This is a second set over the same HealthAndSafety entity type as the HealthAndSafety
        /// property. Both read and write the same table through the one change tracker, so a row
        /// loaded through either set is the same tracked object.
        /// </summary>
        public virtual DbSet<HealthAndSafety> HsFile { get; set; }

        /// <summary>
        /// Runs each time a context instance is initialised, after any constructor options have
        /// been applied. That means it is evaluated per instance, unlike OnModelCreating, whose
        /// result is cached.
        /// </summary>
        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            // Only the parameterless constructor, or options that name no provider, reach the
            // fallback below. Options that come from dependency injection skip it, so the built-in
            // connection never replaces an injected one.
            if (!optionsBuilder.IsConfigured)
            {
                // MultipleActiveResultSets lets a single connection keep more than one reader open
                // at a time. For example, a second query can run while the results of the first
                // are still being enumerated.
                optionsBuilder.UseSqlServer("Server=tcp:sqlserver.example,1433; Initial Catalog=MinedorConstruction; User=<db-user>; Password=<db-password>; MultipleActiveResultSets=True;");
            }
        }

        /// <summary>
        /// Called once when EF first builds the model for this context type. The resulting model is
        /// cached and reused by every later instance, so a change made here takes effect on the
        /// next application start.
        /// </summary>
        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            // IsUnicode(false) maps a string property to varchar instead of nvarchar on SQL
            // Server. With single-byte collations that stores one byte per character instead of
            // two, but it can lose characters that the column's code page cannot represent. Every
            // later IsUnicode(false) call here has the same effect.
            modelBuilder.Entity<AcceptanceDocument>(entity =>
            {
                entity.Property(e => e.AcceptanceDocument1).IsUnicode(false);

                entity.Property(e => e.AcceptanceDocumentName).IsUnicode(false);

                entity.Property(e => e.Notes).IsUnicode(false);

                // HasConstraintName fixes the foreign key name, so migrations use exactly this
                // name instead of EF's FK_<dependent>_<principal>_<column> pattern. Every other
                // named constraint in this method works the same way.
                entity.HasOne(d => d.Project)
                    .WithMany(p => p.AcceptanceDocument)
                    .HasForeignKey(d => d.ProjectId)
                    .HasConstraintName("FK__Acceptanc__Proje__2645B050");
            });

            // AcceptanceSchedule, AsBuilt, CommissionDocument, CompletionPhoto,
            // ComplianceDocument, RadioFrequencyReport, SiteSignOff and TssPhoto all follow the
            // same shape as AcceptanceDocument. Each has non-Unicode text columns plus a named
            // ProjectId foreign key, and Project holds a collection of each.
            modelBuilder.Entity<AcceptanceSchedule>(entity =>
            {
                entity.Property(e => e.AcceptanceSchedule1).IsUnicode(false);

                entity.Property(e => e.AcceptanceScheduleDescription).IsUnicode(false);

                entity.Property(e => e.Name).IsUnicode(false);

                entity.HasOne(d => d.Project)
                    .WithMany(p => p.AcceptanceSchedule)
                    .HasForeignKey(d => d.ProjectId)
                    .HasConstraintName("FK__Acceptanc__Proje__236943A5");
            });

            // AllQuoteLineItems is read-only reporting data, and it is the first of the three view
            // mappings in this method.
            modelBuilder.Entity<AllQuoteLineItems>(entity =>
            {
                // With no key, EF never tracks these rows and performs no identity resolution on
                // them. Two identical rows returned by the view therefore come back as two
                // separate objects.
                entity.HasNoKey();

                // Migrations skip entity types mapped with ToView, so the view must already exist
                // in the database under this name. If it is missing, queries fail when they run,
                // not when the model is built.
                entity.ToView("AllQuoteLineItems");

                entity.Property(e => e.ClientName).IsUnicode(false);

                entity.Property(e => e.LineItemName).IsUnicode(false);

                entity.Property(e => e.ProjectName).IsUnicode(false);
            });

            modelBuilder.Entity<AsBuilt>(entity =>
            {
                entity.Property(e => e.AsBuiltDescription).IsUnicode(false);

                entity.Property(e => e.AsBuiltFile).IsUnicode(false);

                entity.Property(e => e.Name).IsUnicode(false);

                entity.HasOne(d => d.Project)
                    .WithMany(p => p.AsBuilt)
                    .HasForeignKey(d => d.ProjectId)
                    .HasConstraintName("FK__As_Built__Projec__628FA481");
            });

            // Client configures only column types here. Its link to projects is declared from the
            // Project side further down, through ClientId.
            modelBuilder.Entity<Client>(entity =>
            {
                entity.Property(e => e.City).IsUnicode(false);

                entity.Property(e => e.ClientName).IsUnicode(false);

                entity.Property(e => e.CompanyRegNo).IsUnicode(false);

                entity.Property(e => e.Email).IsUnicode(false);

                entity.Property(e => e.FaxNo).IsUnicode(false);

                entity.Property(e => e.PoBox).IsUnicode(false);

                entity.Property(e => e.Province).IsUnicode(false);

                entity.Property(e => e.StreetAddress).IsUnicode(false);

                entity.Property(e => e.TelNo).IsUnicode(false);

                entity.Property(e => e.VatNo).IsUnicode(false);

                entity.Property(e => e.ZipCode).IsUnicode(false);
            });

            // ClientPurchaseOrder is the first of several entities whose key needs HasKey because
            // its property name breaks EF's naming convention.
            modelBuilder.Entity<ClientPurchaseOrder>(entity =>
            {
                // EF finds a key by convention only when it is named Id or <TypeName>Id, which
                // here would be ClientPurchaseOrderId. ClientPoId matches neither, so it must be
                // declared, and HasName sets the primary key constraint name.
                entity.HasKey(e => e.ClientPoId)
                    .HasName("PK__Client_P__42A39B119A7D834F");

                entity.Property(e => e.ClientPoDoc).IsUnicode(false);

                // Purchase orders hang off a client quote, not a project. To reach the project, a
                // caller goes from the order to its ClientQuote and then to that quote's Project.
                entity.HasOne(d => d.ClientQuote)
                    .WithMany(p => p.ClientPurchaseOrder)
                    .HasForeignKey(d => d.ClientQuoteId)
                    .HasConstraintName("FK__Client_Pu__Clien__0C85DE4D");
            });

            // ClientQuote is the principal for ClientPurchaseOrder, Invoice and
            // ClientQuoteLineItem, each of which is configured from the dependent side elsewhere
            // in this method.
            modelBuilder.Entity<ClientQuote>(entity =>
            {
                entity.HasOne(d => d.Project)
                    .WithMany(p => p.ClientQuote)
                    .HasForeignKey(d => d.ProjectId)
                    .HasConstraintName("FK__Client_Qu__Proje__09A971A2");
            });

            // The composite key makes each ClientQuoteLineItem a join row between one quote and
            // one line item. A given pair can exist only once, so attaching the same line item to
            // the same quote twice is rejected by the change tracker. The key lists LineItemId
            // first, and that order sets the primary key's column order.
            modelBuilder.Entity<ClientQuoteLineItem>()
                .HasKey(d => new { d.LineItemId, d.ClientQuoteId });

            // Both ends of this join have collection navigations. A quote lists its
            // ClientQuoteLineItem rows, and a line item lists the quote rows that use it.
            modelBuilder.Entity<ClientQuoteLineItem>()
                .HasOne(d => d.LineItem)
                .WithMany(d => d.ClientQuoteLineItem)
                .HasForeignKey(d => d.LineItemId);

            modelBuilder.Entity<ClientQuoteLineItem>()
                .HasOne(d => d.ClientQuote)
                .WithMany(d => d.ClientQuoteLineItem)
                .HasForeignKey(d => d.ClientQuoteId);

            modelBuilder.Entity<CommissionDocument>(entity =>
            {
                entity.Property(e => e.CommissionDocument1).IsUnicode(false);

                entity.Property(e => e.Name).IsUnicode(false);

                // A commission document references at most one project through ProjectId, like the
                // other per-project files.
                entity.HasOne(d => d.Project)
                    .WithMany(p => p.CommissionDocument)
                    .HasForeignKey(d => d.ProjectId)
                    .HasConstraintName("FK__Commissio__Proje__1AD3FDA4");
            });

            // CompanyInformation has no relationships. All of its configured columns are
            // non-Unicode strings.
            modelBuilder.Entity<CompanyInformation>(entity =>
            {
                entity.Property(e => e.AccountNumber).IsUnicode(false);

                entity.Property(e => e.BankName).IsUnicode(false);

                entity.Property(e => e.BranchCode).IsUnicode(false);

                entity.Property(e => e.CompanyAddress).IsUnicode(false);

                entity.Property(e => e.CompanyName).IsUnicode(false);

                entity.Property(e => e.ContactPerson).IsUnicode(false);

                entity.Property(e => e.EmailAddress).IsUnicode(false);

                entity.Property(e => e.Fax).IsUnicode(false);

                entity.Property(e => e.RegistrationNumber).IsUnicode(false);

                entity.Property(e => e.TelNumber).IsUnicode(false);

                entity.Property(e => e.Vat).IsUnicode(false);

                entity.Property(e => e.VendorNumber).IsUnicode(false);
            });

            modelBuilder.Entity<CompletionPhoto>(entity =>
            {
                entity.Property(e => e.CompletionPhoto1).IsUnicode(false);

                entity.HasOne(d => d.Project)
                    .WithMany(p => p.CompletionPhoto)
                    .HasForeignKey(d => d.ProjectId)
                    .HasConstraintName("FK__Completio__Proje__656C112C");
            });

            modelBuilder.Entity<ComplianceDocument>(entity =>
            {
                entity.Property(e => e.ComplianceDocument1).IsUnicode(false);

                entity.Property(e => e.ComplianceDocumentDescription).IsUnicode(false);

                entity.Property(e => e.Name).IsUnicode(false);

                entity.HasOne(d => d.Project)
                    .WithMany(p => p.ComplianceDocument)
                    .HasForeignKey(d => d.ProjectId)
                    .HasConstraintName("FK__Complianc__Proje__1DB06A4F");
            });

            // ConstructionPhoto is the one photo type that does not point at Project directly.
            modelBuilder.Entity<ConstructionPhoto>(entity =>
            {
                entity.Property(e => e.ConstructionPhoto1).IsUnicode(false);

                // Construction photos belong to a SiteProgressDescription. Their project is
                // reached through that description's ProjectId.
                entity.HasOne(d => d.SiteProgressDescription)
                    .WithMany(p => p.ConstructionPhoto)
                    .HasForeignKey(d => d.SiteProgressDescriptionId)
                    .HasConstraintName("FK__Construct__Site___31B762FC");
            });

            // Drawing has two parents, a DrawingType and a Project, each linked through its own
            // foreign key and named constraint.
            modelBuilder.Entity<Drawing>(entity =>
            {
                entity.Property(e => e.DrawingDescription).IsUnicode(false);

                entity.Property(e => e.DrawingFile).IsUnicode(false);

                entity.Property(e => e.Name).IsUnicode(false);

                entity.HasOne(d => d.DrawingType)
                    .WithMany(p => p.Drawing)
                    .HasForeignKey(d => d.DrawingTypeId)
                    .HasConstraintName("FK__Drawing__Drawing__398D8EEE");

                entity.HasOne(d => d.Project)
                    .WithMany(p => p.Drawing)
                    .HasForeignKey(d => d.ProjectId)
                    .HasConstraintName("FK__Drawing__Project__38996AB5");
            });

            modelBuilder.Entity<DrawingType>(entity =>
            {
                entity.Property(e => e.DrawingType1).IsUnicode(false);

            });

            modelBuilder.Entity<Employee>(entity =>
            {
                entity.Property(e => e.EmpEmailAddress).IsUnicode(false);

                entity.Property(e => e.EmpHomeAddress).IsUnicode(false);

                entity.Property(e => e.EmpIdnumber).IsUnicode(false);

                entity.Property(e => e.EmpInitials).IsUnicode(false);

                entity.Property(e => e.EmpJob).IsUnicode(false);

                entity.Property(e => e.EmpName).IsUnicode(false);

                entity.Property(e => e.EmpStatus).IsUnicode(false);

                entity.Property(e => e.EmpSurname).IsUnicode(false);

                entity.Property(e => e.PhoneNumber).IsUnicode(false);

                // ClientSetNull: when an EmployeeType is deleted, EF sets EmpTypeId to null only
                // on employees already tracked by the context, and the database constraint takes
                // no action. Any untracked employee that still references the type makes the
                // delete fail with a constraint error. If EmpTypeId is not nullable, nulling the
                // tracked rows fails instead.
                entity.HasOne(d => d.EmpType)
                    .WithMany(p => p.Employee)
                    .HasForeignKey(d => d.EmpTypeId)
                    .OnDelete(DeleteBehavior.ClientSetNull)
                    .HasConstraintName("FK__Employee__EmpTyp__49C3F6B7");
            });

            modelBuilder.Entity<EmployeeComplianceDoc>(entity =>
            {
                entity.Property(e => e.EmployeeComplianceDoc1).IsUnicode(false);

                entity.Property(e => e.EmployeeComplianceDocDescription).IsUnicode(false);

                entity.Property(e => e.EmployeeComplianceDocName).IsUnicode(false);

                // This is the same ClientSetNull rule as for employee types, applied to compliance
                // documents when their Employee is deleted.
                entity.HasOne(d => d.Employee)
                    .WithMany(p => p.EmployeeComplianceDoc)
                    .HasForeignKey(d => d.EmployeeId)
                    .OnDelete(DeleteBehavior.ClientSetNull)
                    .HasConstraintName("FK__EmployeeC__Emplo__4CA06362");
            });

            // Each employee and health-and-safety pair can appear once. Key order is EmployeeId,
            // then HealthAndSafetyId.
            modelBuilder.Entity<EmployeeHealthAndSafety>()
                .HasKey(d => new { d.EmployeeId, d.HealthAndSafetyId });

            modelBuilder.Entity<EmployeeHealthAndSafety>()
                .HasOne(d => d.Employee)
                .WithMany(d => d.EmployeeHealthAndSafety)
                .HasForeignKey(d => d.EmployeeId);

            modelBuilder.Entity<EmployeeHealthAndSafety>()
                .HasOne(d => d.HealthAndSafety)
                .WithMany(d => d.EmployeeHealthAndSafety)
                .HasForeignKey(d => d.HealthAndSafetyId);

            // EmployeeSkill joins employees to skills, and each pair can appear only once.
            modelBuilder.Entity<EmployeeSkill>()
                .HasKey(d => new { d.EmployeeId, d.SkillId });

            // ClientCascade: deleting an Employee also deletes the EmployeeSkill rows the context
            // is tracking, but the database constraint does not cascade. Rows that were never
            // loaded therefore block the delete. Load the employee's EmployeeSkills before
            // removing the employee.
            modelBuilder.Entity<EmployeeSkill>()
                .HasOne(d => d.Employee)
                .WithMany(d => d.EmployeeSkills)
                .HasForeignKey(d => d.EmployeeId)
                .OnDelete(DeleteBehavior.ClientCascade);

            // The same rule applies from the Skill side. Removing a skill deletes only the tracked
            // EmployeeSkill rows that reference it.
            modelBuilder.Entity<EmployeeSkill>()
                .HasOne(d => d.Skill)
                .WithMany(d => d.EmployeeSkills)
                .HasForeignKey(d => d.SkillId)
                .OnDelete(DeleteBehavior.ClientCascade);

            // Team membership is stored here, one row per employee and team pair. It is separate
            // from the site manager link configured on Team.
            modelBuilder.Entity<EmployeeTeam>()
                .HasKey(d => new { d.EmployeeId, d.TeamId });

            modelBuilder.Entity<EmployeeTeam>()
                .HasOne(d => d.Employee)
                .WithMany(d => d.EmployeeTeam)
                .HasForeignKey(d => d.EmployeeId);

            modelBuilder.Entity<EmployeeTeam>()
                .HasOne(d => d.Team)
                .WithMany(d => d.EmployeeTeam)
                .HasForeignKey(d => d.TeamId);

            modelBuilder.Entity<EmployeeType>(entity =>
            {
                // EmpTypeId does not match Id or EmployeeTypeId, so the key is declared explicitly
                // together with its constraint name.
                entity.HasKey(e => e.EmpTypeId)
                    .HasName("PK__Employee__9688F0B21D9A87D9");

                entity.Property(e => e.EmpTypeDescription).IsUnicode(false);
            });

            // GetLineItemPrices is a second keyless view mapping. The same read-only and
            // no-migration rules apply as for AllQuoteLineItems.
            modelBuilder.Entity<GetLineItemPrices>(entity =>
            {
                entity.HasNoKey();

                entity.ToView("GetLineItemPrices");

                entity.Property(e => e.LineItemName).IsUnicode(false);

                entity.Property(e => e.PackageTypeName).IsUnicode(false);

                entity.Property(e => e.SapMaterialId).IsUnicode(false);

                entity.Property(e => e.SiteTypeName).IsUnicode(false);

                entity.Property(e => e.UnitName).IsUnicode(false);

                entity.Property(e => e.VendorMaterialNumber).IsUnicode(false);
            });

            modelBuilder.Entity<HealthAndSafety>(entity =>
            {
                entity.Property(e => e.HealthAndSafetyDescription).IsUnicode(false);

                entity.Property(e => e.HsFile).IsUnicode(false);

                entity.Property(e => e.Name).IsUnicode(false);

                // Each health-and-safety entry can point at one HealthAndSafetyType through
                // HstypeId.
                entity.HasOne(d => d.Hstype)
                    .WithMany(p => p.HealthAndSafety)
                    .HasForeignKey(d => d.HstypeId)
                    .HasConstraintName("FK__Health_an__HSTyp__30F848ED");
            });

            modelBuilder.Entity<HealthAndSafetyType>(entity =>
            {
                // HstypeId does not match Id or HealthAndSafetyTypeId, so the key has to be named
                // here.
                entity.HasKey(e => e.HstypeId)
                    .HasName("PK__Health_a__629C6A2B64001931");

                entity.Property(e => e.HsType).IsUnicode(false);
            });

            // An invoice has three parents: the client quote it bills, its InvoiceType and an
            // optional link to a ProofOfPayment.
            modelBuilder.Entity<Invoice>(entity =>
            {
                entity.Property(e => e.InvoiceFile).IsUnicode(false);

                entity.HasOne(d => d.ClientQuote)
                    .WithMany(p => p.Invoice)
                    .HasForeignKey(d => d.ClientQuoteId)
                    .HasConstraintName("FK__Invoice__Client___160F4887");

                // Deleting an InvoiceType nulls InvoiceTypeId only on tracked invoices. Untracked
                // invoices that still reference the type make the delete fail in the database.
                entity.HasOne(d => d.InvoiceType)
                    .WithMany(p => p.Invoice)
                    .HasForeignKey(d => d.InvoiceTypeId)
                    .OnDelete(DeleteBehavior.ClientSetNull)
                    .HasConstraintName("FK__Invoice__Invoice__17F790F9");

                // WithMany lets a single ProofOfPayment row be shared by several invoices.
                entity.HasOne(d => d.ProofOfPayment)
                    .WithMany(p => p.Invoice)
                    .HasForeignKey(d => d.ProofOfPaymentId)
                    .HasConstraintName("FK__Invoice__Proof_o__17036CC0");
            });

            modelBuilder.Entity<InvoiceType>(entity =>
            {
                entity.Property(e => e.InvoiceTypeDescription).IsUnicode(false);
            });

            modelBuilder.Entity<LineItem>(entity =>
            {
                // No two line items may share a SapMaterialId. A duplicate is rejected by the
                // database when SaveChanges runs, not when it is added to the context.
                entity.HasIndex(e => e.SapMaterialId)
                    .HasName("UQ__Line_Ite__B3F6E634848CABC0")
                    .IsUnique();

                // This index is independent of the one above. A line item is rejected if either
                // its SapMaterialId or its VendorMaterialNumber is already taken.
                entity.HasIndex(e => e.VendorMaterialNumber)
                    .HasName("UQ__Line_Ite__2414AE963900A663")
                    .IsUnique();

                entity.Property(e => e.LineItemName).IsUnicode(false);

                entity.Property(e => e.SapMaterialId).IsUnicode(false);

                entity.Property(e => e.VendorMaterialNumber).IsUnicode(false);

                // Line items are classified by three lookup tables: PackageType, SiteType and
                // UnitType.
                entity.HasOne(d => d.PackageType)
                    .WithMany(p => p.LineItem)
                    .HasForeignKey(d => d.PackageTypeId)
                    .HasConstraintName("FK__Line_Item__Packa__5070F446");

                entity.HasOne(d => d.SiteType)
                    .WithMany(p => p.LineItem)
                    .HasForeignKey(d => d.SiteTypeId)
                    .HasConstraintName("FK__Line_Item__Site___52593CB8");

                entity.HasOne(d => d.UnitType)
                    .WithMany(p => p.LineItem)
                    .HasForeignKey(d => d.UnitTypeId)
                    .HasConstraintName("FK__Line_Item__Unit___5165187F");
            });

            modelBuilder.Entity<PackageType>(entity =>
            {
                entity.Property(e => e.PackageTypeName).IsUnicode(false);
            });

            modelBuilder.Entity<Price>(entity =>
            {
                // One line item can have many Price rows.
                entity.HasOne(d => d.LineItem)
                    .WithMany(p => p.Price)
                    .HasForeignKey(d => d.LineItemId)
                    .HasConstraintName("FK__Price__Line_Item__06CD04F7");
            });

            // Project is the hub that most document, photo, quote and progress entities point at.
            // Its own outgoing links are to Client, ProjectStatus and SiteType, declared at the
            // end of this block.
            modelBuilder.Entity<Project>(entity =>
            {
                entity.Property(e => e.AcSupply).IsUnicode(false);

                entity.Property(e => e.AccessRoad).IsUnicode(false);

                entity.Property(e => e.AirConditionerDescription).IsUnicode(false);

                entity.Property(e => e.AirConditionerSize).IsUnicode(false);

                entity.Property(e => e.Apron).IsUnicode(false);

                entity.Property(e => e.Bends).IsUnicode(false);

                entity.Property(e => e.BpaObtained).IsUnicode(false);

                entity.Property(e => e.BreakerSize).IsUnicode(false);

                entity.Property(e => e.BrickCladding).IsUnicode(false);

                entity.Property(e => e.CableTrayLength).IsUnicode(false);

                entity.Property(e => e.CableTrayPainted).IsUnicode(false);

                entity.Property(e => e.CableTrayType).IsUnicode(false);

                entity.Property(e => e.CcSite).IsUnicode(false);

                entity.Property(e => e.Cca).IsUnicode(false);

                entity.Property(e => e.ClearRoad).IsUnicode(false);

                entity.Property(e => e.ConsumptionMeterRequired).IsUnicode(false);

                entity.Property(e => e.ContainerNotes).IsUnicode(false);

                entity.Property(e => e.ContainerPaint).IsUnicode(false);

                entity.Property(e => e.ContainerSize).IsUnicode(false);

                entity.Property(e => e.ContainerSizeType).IsUnicode(false);

                entity.Property(e => e.ContainerSpecialCond).IsUnicode(false);

                entity.Property(e => e.ContainerType).IsUnicode(false);

                entity.Property(e => e.CoolingSystemDocument).IsUnicode(false);

                entity.Property(e => e.Covering).IsUnicode(false);

                entity.Property(e => e.DesignLoad).IsUnicode(false);

                entity.Property(e => e.Distance).IsUnicode(false);

                entity.Property(e => e.DoorDirection).IsUnicode(false);

                entity.Property(e => e.DrawingsAvailable).IsUnicode(false);

                entity.Property(e => e.EarthingInstallation).IsUnicode(false);

                entity.Property(e => e.EarthingNotes).IsUnicode(false);

                entity.Property(e => e.Eia).IsUnicode(false);

                entity.Property(e => e.EnvironmentalAdaptation).IsUnicode(false);

                entity.Property(e => e.EquipmentHousing).IsUnicode(false);

                entity.Property(e => e.FallArreast).IsUnicode(false);

                entity.Property(e => e.FenceAdditionalExtras).IsUnicode(false);

                entity.Property(e => e.FenceDetails).IsUnicode(false);

                entity.Property(e => e.FenceDimensions).IsUnicode(false);

                entity.Property(e => e.FenceSurfaceFinish).IsUnicode(false);

                entity.Property(e => e.FenceType).IsUnicode(false);

                entity.Property(e => e.Fencing).IsUnicode(false);

                entity.Property(e => e.GateDimensions).IsUnicode(false);

                entity.Property(e => e.GateOpeningDirection).IsUnicode(false);

                entity.Property(e => e.GateType).IsUnicode(false);

                entity.Property(e => e.GeneratorRequired).IsUnicode(false);

                entity.Property(e => e.GpsCoordinates).IsUnicode(false);

                entity.Property(e => e.Haz10IdSign).IsUnicode(false);

                entity.Property(e => e.Haz29BlueEms).IsUnicode(false);

                entity.Property(e => e.HazYellowEms).IsUnicode(false);

                entity.Property(e => e.InSiteCableRoute).IsUnicode(false);

                entity.Property(e => e.InSiteCableRouteType).IsUnicode(false);

                entity.Property(e => e.LandlordDetails).IsUnicode(false);

                entity.Property(e => e.LlaObtained).IsUnicode(false);

                entity.Property(e => e.LoadSupport).IsUnicode(false);

                entity.Property(e => e.LockChainRequired).IsUnicode(false);

                entity.Property(e => e.LockType).IsUnicode(false);

                entity.Property(e => e.LocksRequired).IsUnicode(false);

                entity.Property(e => e.MastHeight).IsUnicode(false);

                entity.Property(e => e.MastNotes).IsUnicode(false);

                entity.Property(e => e.MastPaint).IsUnicode(false);

                entity.Property(e => e.MastType).IsUnicode(false);

                entity.Property(e => e.MountingType).IsUnicode(false);

                entity.Property(e => e.NavigationLight).IsUnicode(false);

                entity.Property(e => e.PowerAvailable).IsUnicode(false);

                entity.Property(e => e.PowerRequired).IsUnicode(false);

                entity.Property(e => e.ProjectName).IsUnicode(false);

                entity.Property(e => e.Region).IsUnicode(false);

                entity.Property(e => e.RfCableTray).IsUnicode(false);

                entity.Property(e => e.RfSleeveSize).IsUnicode(false);

                entity.Property(e => e.RfSleeves).IsUnicode(false);

                entity.Property(e => e.RiskIdentified).IsUnicode(false);

                entity.Property(e => e.RoadSuitability).IsUnicode(false);

                entity.Property(e => e.RockFinish).IsUnicode(false);

                entity.Property(e => e.SerialNumber).IsUnicode(false);

                entity.Property(e => e.SiteAccessNotes).IsUnicode(false);

                entity.Property(e => e.SiteAddress).IsUnicode(false);

                entity.Property(e => e.SiteContactPersonName).IsUnicode(false);

                entity.Property(e => e.SiteContactPersonNumber).IsUnicode(false);

                entity.Property(e => e.SiteDescription).IsUnicode(false);

                entity.Property(e => e.SiteLightPosition).IsUnicode(false);

                entity.Property(e => e.SiteLightRequired).IsUnicode(false);

                entity.Property(e => e.SiteLocation).IsUnicode(false);

                entity.Property(e => e.SiteName).IsUnicode(false);

                entity.Property(e => e.SitePrepRequirements).IsUnicode(false);

                entity.Property(e => e.SiteSecurityNotes).IsUnicode(false);

                entity.Property(e => e.SiteSignageNotes).IsUnicode(false);

                entity.Property(e => e.SiteSignageOther).IsUnicode(false);

                entity.Property(e => e.SiteSize).IsUnicode(false);

                entity.Property(e => e.SiteSpecialCond).IsUnicode(false);

                entity.Property(e => e.SizeOfEquipmentHousing).IsUnicode(false);

                entity.Property(e => e.SupportPole).IsUnicode(false);

                entity.Property(e => e.TimeDriving).IsUnicode(false);

                entity.Property(e => e.TrayCovers).IsUnicode(false);

                entity.Property(e => e.TypeOfInstallation).IsUnicode(false);

                entity.HasOne(d => d.Client)
                    .WithMany(p => p.Project)
                    .HasForeignKey(d => d.ClientId)
                    .HasConstraintName("FK__Project__Client___3E52440B");

                entity.HasOne(d => d.ProjectStatus)
                    .WithMany(p => p.Project)
                    .HasForeignKey(d => d.ProjectStatusId)
                    .HasConstraintName("FK__Project__Project__3F466844");

                // SiteType is shared: both LineItem and Project point at it, and each side has its
                // own collection on SiteType.
                entity.HasOne(d => d.SiteType)
                    .WithMany(p => p.Project)
                    .HasForeignKey(d => d.SiteTypeId)
                    .HasConstraintName("FK__Project__Site_Ty__403A8C7D");
            });

            modelBuilder.Entity<ProjectStatus>(entity =>
            {
                entity.Property(e => e.StatusName).IsUnicode(false);
            });

            modelBuilder.Entity<ProofOfPayment>(entity =>
            {
                // ProofOfPayment configures only its file column. Its link to invoices is declared
                // on Invoice.
                entity.Property(e => e.ProofOfPayment1).IsUnicode(false);
            });

            modelBuilder.Entity<RadioFrequencyReport>(entity =>
            {
                entity.Property(e => e.Name).IsUnicode(false);

                entity.Property(e => e.RadioFrequencyReport1).IsUnicode(false);

                entity.HasOne(d => d.Project)
                    .WithMany(p => p.RadioFrequencyReport)
                    .HasForeignKey(d => d.ProjectId)
                    .HasConstraintName("FK__Radio_Fre__Proje__208CD6FA");
            });

            // ReadUserLogin is the third keyless view. It exposes the same login columns as
            // UserLogin but is read-only through EF.
            modelBuilder.Entity<ReadUserLogin>(entity =>
            {
                entity.HasNoKey();

                entity.ToView("ReadUserLogin");

                entity.Property(e => e.SecurityAnswer).IsUnicode(false);

                entity.Property(e => e.SecurityQuestion).IsUnicode(false);

                entity.Property(e => e.UserEmail).IsUnicode(false);

                entity.Property(e => e.UserId).ValueGeneratedOnAdd();

                entity.Property(e => e.UserPassword).IsUnicode(false);

                entity.Property(e => e.Username).IsUnicode(false);
            });

            // SiteProgressDescription sits between Project and ConstructionPhoto. Deleting or
            // moving a description affects which project its photos belong to.
            modelBuilder.Entity<SiteProgressDescription>(entity =>
            {
                entity.Property(e => e.ProgressDescription).IsUnicode(false);

                entity.Property(e => e.Title).IsUnicode(false);

                entity.HasOne(d => d.Project)
                    .WithMany(p => p.SiteProgressDescription)
                    .HasForeignKey(d => d.ProjectId)
                    .HasConstraintName("FK__Site_Prog__Proje__2EDAF651");
            });

            modelBuilder.Entity<SiteSignOff>(entity =>
            {
                entity.Property(e => e.Name).IsUnicode(false);

                entity.Property(e => e.SiteSignOff1).IsUnicode(false);

                entity.HasOne(d => d.Project)
                    .WithMany(p => p.SiteSignOff)
                    .HasForeignKey(d => d.ProjectId)
                    .HasConstraintName("FK__Site_Sign__Proje__395884C4");
            });

            modelBuilder.Entity<SiteType>(entity =>
            {
                entity.Property(e => e.SiteTypeDescription).IsUnicode(false);

                entity.Property(e => e.SiteTypeName).IsUnicode(false);
            });

            modelBuilder.Entity<Skill>(entity =>
            {
                entity.Property(e => e.SkillDescription).IsUnicode(false);
            });

            // Snag belongs to an AcceptanceDocument rather than to a project. A project's snags
            // are reached through its acceptance documents.
            modelBuilder.Entity<Snag>(entity =>
            {
                entity.Property(e => e.Note).IsUnicode(false);

                entity.Property(e => e.SnagDescription).IsUnicode(false);

                entity.Property(e => e.SnagItem).IsUnicode(false);

                entity.HasOne(d => d.AcceptanceDocument)
                    .WithMany(p => p.Snag)
                    .HasForeignKey(d => d.AcceptanceDocumentId)
                    .HasConstraintName("FK__Snag__Acceptance__29221CFB");
            });

            modelBuilder.Entity<Supplier>(entity =>
            {
                entity.Property(e => e.Email).IsUnicode(false);

                entity.Property(e => e.SupplierCity).IsUnicode(false);

                entity.Property(e => e.SupplierFaxNo).IsUnicode(false);

                entity.Property(e => e.SupplierName).IsUnicode(false);

                entity.Property(e => e.SupplierPoBox).IsUnicode(false);

                entity.Property(e => e.SupplierProvince).IsUnicode(false);

                entity.Property(e => e.SupplierStreetAddress).IsUnicode(false);

                entity.Property(e => e.SupplierTelNo).IsUnicode(false);

                entity.Property(e => e.SupplierVatNo).IsUnicode(false);

                entity.Property(e => e.SupplierZipCode).IsUnicode(false);
            });

            // A supplier quote references both the project it is for and the Supplier that issued
            // it.
            modelBuilder.Entity<SupplierQuote>(entity =>
            {
                entity.Property(e => e.SupplierQuote1).IsUnicode(false);

                entity.HasOne(d => d.Project)
                    .WithMany(p => p.SupplierQuote)
                    .HasForeignKey(d => d.ProjectId)
                    .HasConstraintName("FK__Supplier___Proje__7D439ABD");

                entity.HasOne(d => d.Supplier)
                    .WithMany(p => p.SupplierQuote)
                    .HasForeignKey(d => d.SupplierId)
                    .HasConstraintName("FK__Supplier___Suppl__7E37BEF6");
            });

            modelBuilder.Entity<SupplierQuoteLineItem>(entity =>
            {
                // The key order here is SupplierQuoteId first, the reverse of ClientQuoteLineItem.
                // Each quote and line item pair can appear only once.
                entity.HasKey(e => new { e.SupplierQuoteId, e.LineItemId });

                // WithMany() with no argument means LineItem has no collection of supplier quote
                // rows. To find them, query SupplierQuoteLineItem directly by LineItemId.
                entity.HasOne(d => d.LineItem)
                    .WithMany()
                    .HasForeignKey(d => d.LineItemId)
                    .HasConstraintName("FK__Supplier___Line___01142BA1");

                // SupplierQuote likewise has no navigation back to these rows, so a quote's lines
                // are found through SupplierQuoteId.
                entity.HasOne(d => d.SupplierQuote)
                    .WithMany()
                    .HasForeignKey(d => d.SupplierQuoteId)
                    .HasConstraintName("FK__Supplier___Suppl__00200768");
            });

            modelBuilder.Entity<SupplierQuotePurchaseOrder>(entity =>
            {
                // SupplierPoId does not match Id or SupplierQuotePurchaseOrderId, so the key is
                // declared explicitly.
                entity.HasKey(e => e.SupplierPoId)
                    .HasName("PK__Supplier__C2FA131B18F5BD43");

                entity.Property(e => e.SupplierPurchaseOrder).IsUnicode(false);

                entity.HasOne(d => d.SupplierQuote)
                    .WithMany(p => p.SupplierQuotePurchaseOrder)
                    .HasForeignKey(d => d.SupplierQuoteId)
                    .HasConstraintName("FK__Supplier___Suppl__03F0984C");
            });

            modelBuilder.Entity<Team>(entity =>
            {
                entity.Property(e => e.TeamName).IsUnicode(false);

                entity.Property(e => e.TeamStatus).IsUnicode(false);

                // Employee.Team holds the teams an employee manages as site manager, not the teams
                // they belong to, which come from EmployeeTeam. Deleting a manager nulls
                // SiteManagerEmployeeId only on tracked teams.
                entity.HasOne(d => d.SiteManagerEmployee)
                    .WithMany(p => p.Team)
                    .HasForeignKey(d => d.SiteManagerEmployeeId)
                    .OnDelete(DeleteBehavior.ClientSetNull)
                    .HasConstraintName("FK__Team__Site_Manag__68487DD7");
            });

            // Each team can be assigned to a given project only once. Key order is ProjectId, then
            // TeamId.
            modelBuilder.Entity<TeamConstructionSite>()
                .HasKey(d => new { d.ProjectId, d.TeamId });

            // Neither Project nor Team has a collection of these assignments. Query
            // TeamConstructionSite to list a project's teams or a team's sites.
            modelBuilder.Entity<TeamConstructionSite>()
                .HasOne(d => d.Project)
                .WithMany()
                .HasForeignKey(d => d.ProjectId);

            modelBuilder.Entity<TeamConstructionSite>()
                .HasOne(d => d.Team)
                .WithMany()
                .HasForeignKey(d => d.TeamId);

            modelBuilder.Entity<TssAttendee>(entity =>
            {
                // AttendeeId does not match Id or TssAttendeeId, so the key is named here.
                entity.HasKey(e => e.AttendeeId)
                    .HasName("PK__TSS_Atte__291EEF0D8B2449D1");

                entity.Property(e => e.AttendeeCompany).IsUnicode(false);

                entity.Property(e => e.AttendeeContactDetails).IsUnicode(false);

                entity.Property(e => e.AttendeeName).IsUnicode(false);

                // Deleting the principal nulls TssId only on tracked attendees. Untracked
                // attendees make the delete fail in the database.
                entity.HasOne(d => d.Tss)
                    .WithMany(p => p.TssAttendee)
                    .HasForeignKey(d => d.TssId)
                    .OnDelete(DeleteBehavior.ClientSetNull)
                    .HasConstraintName("FK__TSS_Atten__TSS_I__4316F928");
            });

            modelBuilder.Entity<TssPhoto>(entity =>
            {
                entity.Property(e => e.TssPhoto1).IsUnicode(false);

                // TssPhoto links straight to Project, like the other per-project files.
                entity.HasOne(d => d.Project)
                    .WithMany(p => p.TssPhoto)
                    .HasForeignKey(d => d.ProjectId)
                    .HasConstraintName("FK__TSS_photo__Proje__2BFE89A6");
            });

            modelBuilder.Entity<UnitType>(entity =>
            {
                entity.Property(e => e.UnitName).IsUnicode(false);
            });

            modelBuilder.Entity<UserLogin>(entity =>
            {
                // UserId does not match Id or UserLoginId, so the key has to be declared.
                entity.HasKey(e => e.UserId)
                    .HasName("PK__User_Log__206D9190A0086CBA");

                entity.Property(e => e.SecurityAnswer).IsUnicode(false);

                entity.Property(e => e.SecurityQuestion).IsUnicode(false);

                entity.Property(e => e.UserEmail).IsUnicode(false);

                entity.Property(e => e.UserPassword).IsUnicode(false);

                entity.Property(e => e.Username).IsUnicode(false);

                // WithMany allows several login rows per employee. Deleting an employee nulls
                // EmployeeId only on tracked logins and fails if untracked logins still reference
                // that employee.
                entity.HasOne(d => d.Employee)
                    .WithMany(p => p.UserLogin)
                    .HasForeignKey(d => d.EmployeeId)
                    .OnDelete(DeleteBehavior.ClientSetNull)
                    .HasConstraintName("FK__User_Logi__Emplo__29572725");
            });
        }
    }
}
