/*
 * Sets up an AutoMapper profile that converts between entity classes and the view models used for
 * clients, employees, projects, invoicing, quoting, drawings, health and safety, teams, suppliers
 * and construction records. When the profile is added to a mapper configuration, its constructor
 * runs and each CreateMap call registers one source-to-destination map. Unless configured
 * otherwise, members are matched by name. ForMember calls copy a field from a related entity, such
 * as a project's name, into a flat display string. ReverseMap also registers the opposite
 * direction, so posted view models can be mapped back onto entities.
 */
using AutoMapper;
using WelteLin.ViewModels;
using WelteLin.ViewModels.ConstructionDetailsViewModel;
using WelteLin.ViewModels.EmployeeDoc;
using WelteLin.ViewModels.Invoicing;
using WelteLin.ViewModels.Quoting;
using WelteLin.ViewModels.ReportingViewModels;
using WelteLin.ViewModels.SupplierViewModels;

namespace WelteLin.Models
{
    /// <summary>
    /// Deriving from AutoMapper's Profile is what lets the configuration find and apply these maps.
    /// The class name differs from its base only by case, which C# allows because identifiers are
    /// case-sensitive.
    /// </summary>
    public class profile : Profile
    {
        /// <summary>
        /// Maps have to be declared in the constructor, because AutoMapper reads them while it
        /// builds the configuration.
        /// </summary>
        public profile()
        {
            CreateMap<Skill, SkillViewModel>().ReverseMap();
            CreateMap<RadioFrequencyReport, RadioFrequencyReportViewModel>().ReverseMap();

            CreateMap<Client, ClientViewModel>().ReverseMap();

            CreateMap<EmployeeType, EmployeeTypeViewModel>().ReverseMap();
            CreateMap<SiteType, SiteTypeViewModel>().ReverseMap();
            CreateMap<ProjectStatus, ProjectStatusViewModel>().ReverseMap();
            CreateMap<UnitType, UnitTypeViewModel>().ReverseMap();
            CreateMap<PackageType, PackageTypeViewModel>().ReverseMap();
            CreateMap<DrawingType, DrawingTypeViewModel>().ReverseMap();
            CreateMap<HealthAndSafetyType, HealthAndSafetyTypeViewModel>().ReverseMap();
            CreateMap<InvoiceType, InvoiceTypeViewModel>().ReverseMap();

            CreateMap<Invoice, InvoicingViewModel>().ReverseMap();
            // InvoicePercentage is filled from the linked InvoiceType's description text rather
            // than from a numeric field on Invoice, so the view shows whatever that description
            // holds.
            CreateMap<Invoice, ProjectInvoiceViewModel>().ForMember(x => x.InvoicePercentage, c => c.MapFrom(v => v.InvoiceType.InvoiceTypeDescription)).ReverseMap();
            CreateMap<ProofOfPayment, ProofOfPaymentViewModel>().ReverseMap();

            CreateMap<ClientPurchaseOrder, PurchaseOrderViewModel>().ReverseMap();
            CreateMap<LineItem, LineItemViewModel>().ReverseMap();
            CreateMap<LineItem, EditLineItemViewModel>().ReverseMap();

            CreateMap<Employee, EmployeeViewModel>().ReverseMap();
            // The view's EmployeeType is a plain string holding the EmpType description, not the
            // related entity.
            CreateMap<Employee, EmployeeDetailsViewModel>().ForMember(x => x.EmployeeType, c => c.MapFrom(v => v.EmpType.EmpTypeDescription)).ReverseMap();

            CreateMap<EmployeeSkill, EmployeeSkillViewModel>().ReverseMap();
            // Shows the skill's description in place of the skill reference held by EmployeeSkill.
            CreateMap<EmployeeSkill, EmpSkillDetailsViewModel>().ForMember(x => x.EmployeeSkillName, c => c.MapFrom(v => v.Skill.SkillDescription)).ReverseMap();

            CreateMap<Price, PriceViewModel>().ReverseMap();
            CreateMap<Project, ProjectViewModel>().ReverseMap();
            // This map fills three display names from the related Client, ProjectStatus and
            // SiteType. It has no ReverseMap, so it only adds the entity-to-view direction.
            CreateMap<Project, ProjectViewModel>().ForMember(x => x.ClientName, c => c.MapFrom(v => v.Client.ClientName)).
                ForMember(x => x.ProjectStatusName, c => c.MapFrom(v => v.ProjectStatus.StatusName)).
                ForMember(x => x.SiteTypeName, c => c.MapFrom(v => v.SiteType.SiteTypeName));
            CreateMap<GetLineItemWithPrice, GetLineItemViewModel>().ReverseMap();
            CreateMap<GetLineItemPrices, GetLineItemPricesViewModel>().ReverseMap();

            // The type name is reached two levels down, from UserLogin through Employee to
            // EmpType.
            CreateMap<UserLogin, UserLoginViewModel>().ForMember(x => x.EmplyeeTypeName, c => c.MapFrom(v => v.Employee.EmpType.EmpTypeDescription)).ReverseMap();
            CreateMap<UserLogin, CreateUserViewModel>().ReverseMap();

            CreateMap<AcceptanceDocument, AcceptanceDocumentViewModel>().ForMember(x => x.projectName, c => c.MapFrom(v => v.Project.ProjectName)).ReverseMap();
            CreateMap<AcceptanceDocument, CreateAcceptanceDocumentViewModel>().ReverseMap();
            CreateMap<Snag, SnagViewModel>().ReverseMap();

            CreateMap<ClientQuote, ClientQuoteViewModel>().ReverseMap();
            CreateMap<ClientQuote, ReadClientQuotesViewModel>().ForMember(x => x.ProjectName, c => c.MapFrom(v => v.Project.ProjectName)).ReverseMap();
            CreateMap<ClientQuoteLineItem, ClientQuoteLineItemViewModel>().ReverseMap();
            CreateMap<AllQuoteLineItems, AllQuoteLineItemsViewModel>().ReverseMap();
            // DrawingType1 and Project become strings taken from the related drawing type and
            // project, so the details view needs no navigation objects.
            CreateMap<Drawing, DrawingDetailsViewModel>().ForMember(x => x.DrawingType1, c => c.MapFrom(v => v.DrawingType.DrawingType1))
                .ForMember(x => x.Project, c => c.MapFrom(v => v.Project.ProjectName))
                .ReverseMap();
            CreateMap<Drawing, DrawingViewModel>().ReverseMap();
            CreateMap<AsBuilt, AsBuiltViewModel>().ReverseMap();
            CreateMap<AsBuilt, AsBuiltDetailsViewModel>().ForMember(x => x.Project, c => c.MapFrom(v => v.Project.ProjectName)).ReverseMap();
            CreateMap<EmployeeHealthAndSafety, EmployeeHealthAndSafetyViewModel>().ReverseMap();
            // The name is joined as first name, a space, then surname, so "Ann" and "Lee" become
            // "Ann Lee". There is no ReverseMap here, so this pair maps only from entity to view.
            CreateMap<EmployeeHealthAndSafety, EmployeeHealthandSafetyDetailsViewModel>().ForMember(x => x.EmployeeHSName,
                c => c.MapFrom(v => v.Employee.EmpName + " " + v.Employee.EmpSurname));
            CreateMap<HealthAndSafety, HealthAndSafetyViewModel>().ReverseMap();
            // Hstype on the view receives the HsType text of the related type entity.
            CreateMap<HealthAndSafety, HealthandSafetyDetailsViewModel>().ForMember(x => x.Hstype, c => c.MapFrom(v => v.Hstype.HsType)).ReverseMap();
            CreateMap<Team, TeamViewModel>().ReverseMap();
            // Only the site manager's first name is copied here. The mapping for the same pair
            // further down joins first name and surname.
            CreateMap<Team, TeamDetailsViewModel>().ForMember(x => x.SiteManagerEmployee,
                c => c.MapFrom(v => v.SiteManagerEmployee.EmpName));
            CreateMap<EmployeeTeam, EmployeeTeamDetailsViewModel>().ForMember(x => x.employeeName,
                c => c.MapFrom(v => v.Employee.EmpName)).ForMember(x => x.employeeSurname,
                c => c.MapFrom(v => v.Employee.EmpSurname)).ReverseMap();

            CreateMap<CommissionDocument, CommissionReportViewModel>().ReverseMap();
            CreateMap<CommissionDocument, CommissionReportDetailsViewModel>().
                ForMember(x => x.projectName, c => c.MapFrom(v => v.Project.ProjectName)).
                ReverseMap();
            CreateMap<SiteSignOff, SiteSignOffViewModel>().ReverseMap();
            CreateMap<SiteSignOff, SiteSignOffDetailsViewModel>().
                ForMember(x => x.ProjectName, c => c.MapFrom(v => v.Project.ProjectName)).
                ReverseMap();
            CreateMap<Supplier, SupplierViewModel>().ReverseMap();
            CreateMap<SupplierQuote, SupplierQuoteViewModel>().ReverseMap();
            CreateMap<SupplierQuoteLineItem, SupplierQuoteLineItemViewModel>().ReverseMap();

            //Employee Doc
            CreateMap<EmployeeComplianceDoc, EmployeeComplianceDocViewModel>().ReverseMap();

            //Constructions
            CreateMap<TssAttendee, TssAttendeeViewModel>().ReverseMap();
            CreateMap<TssPhoto, TSSphotoViewModel>().ReverseMap();
            CreateMap<SiteProgressDescription, SiteProgressDescriptionViewModel>().ReverseMap();
            CreateMap<ConstructionPhoto, ConstructionPhotoViewModel>().ReverseMap();

            //Other

            CreateMap<ComplianceDocument, ComplianceDocumentViewModel>().ReverseMap();
            // The phone number lives on the linked Employee, not on UserLogin, so it is pulled
            // through that relation.
            CreateMap<UserLogin, loginEmployeeViewModel>().ForMember(x => x.PhoneNumber, c => c.MapFrom(v => v.Employee.PhoneNumber)).ReverseMap();
            CreateMap<Team, TeamViewModel>().ReverseMap();
            CreateMap<TeamConstructionSite, ConstructionTeamViewModel>().ReverseMap();
            // Copies the allocated team's name and status so a site's team list can show them
            // without loading Team separately.
            CreateMap<TeamConstructionSite, AllocatedTeamsDetailsViewModel>().
                ForMember(x => x.TeamName, c => c.MapFrom(v => v.Team.TeamName)).
                ForMember(x => x.TeamStatus, c => c.MapFrom(v => v.Team.TeamStatus))
                .ReverseMap();

            // Builds the manager's full name in the same "Name Surname" form used for employees
            // elsewhere in this profile.
            CreateMap<Team, TeamDetailsViewModel>().ForMember(x => x.SiteManagerEmployee,
              c => c.MapFrom(v => v.SiteManagerEmployee.EmpName + " " + v.SiteManagerEmployee.EmpSurname)).ReverseMap();
            CreateMap<EmployeeTeam, EmployeeTeamViewModel>().ReverseMap();
            CreateMap<EmployeeTeam, EmployeeTeamDetailsViewModel>().ForMember(x => x.employeeName,
                c => c.MapFrom(v => v.Employee.EmpName)).ForMember(x => x.employeeSurname,
                c => c.MapFrom(v => v.Employee.EmpSurname)).ReverseMap();

            // The compliance document carries the employee's joined full name, for example "Ann
            // Lee".
            CreateMap<EmployeeComplianceDoc, EmployeeComplianceExpClass>().ForMember(x => x.employeeName,
                c => c.MapFrom(v => v.Employee.EmpName + " " + v.Employee.EmpSurname)).ReverseMap();
        }
    }
}
