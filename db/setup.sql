-- Setup rows without which no form opens: one branch (HQ), one user holding every AP right,
-- sources and numbering, currency and rate, GL chart, vendors, settings, an open period.
insert into user_login values ('admin', 'Administrator', 'ACC');
insert into MenuAccess select 'admin', k, 1, 1, 1, 1 from unnest(array['APSuppInv', 'APMatching', 'APAdjustment',
  'APReport', 'APClosing', 'APRecalculate', 'APDeletedDoc', 'APReversedPosting']) k;

insert into DefValueSetting values
  ('HQ', 'COMPANYNAME', 'Demo Trading Sdn Bhd'),
  ('HQ', 'DATEFORMAT', 'dd/MM/yyyy'),
  ('HQ', 'AMOUNTFORMAT', '#,##0.00'),
  ('HQ', 'GLCODEFORMAT', '####'),
  ('HQ', 'SINGLECURR', '0'),
  ('HQ', 'DEFAULTCURR', 'MYR'),
  ('HQ', 'GLPOSTSUMMARY', '0'),
  ('HQ', 'GLPOSTINGMETHOD', '0'),
  ('HQ', 'JOBRELATED', '0'),
  ('HQ', 'OPLINK', 'N'),
  ('HQ', 'APPOSTINGMETHOD', '0'),
  ('HQ', 'APAUTOUPDATE', '0'),
  ('HQ', 'APENTRYSOURCE', 'INV'),
  ('HQ', 'APADJSOURCE', 'ADJ'),
  ('HQ', 'APADJDEBITCODE', '5900'),
  ('HQ', 'APPOSOURCE', 'PO'),
  ('HQ', 'APOPENBALSOURCE', 'OB'),
  ('HQ', 'AROPENBALSOURCE', 'OB'),
  ('HQ', 'APIRNAUTO', '0'),
  ('HQ', 'APIRNPRE', 'IRN'),
  ('HQ', 'APUSEIRN', '0'),
  ('HQ', 'APIRNNO', '0');

insert into Fin_Table values ('AP', 'Accounts Payable'), ('GL', 'General Ledger'), ('CB', 'Cash Book');
insert into Period select 'HQ', 'AP', y, p, false from generate_series(2024, 2030) y, generate_series(1, 12) p;

insert into Source (branch, code, descr, module, doc_type, auto_no) values
  ('HQ', 'INV', 'Supplier Invoice', 'AP', 'I', true),
  ('HQ', 'CN', 'Supplier Credit Note', 'AP', 'C', true),
  ('HQ', 'DN', 'Supplier Debit Note', 'AP', 'D', true),
  ('HQ', 'OB', 'Vendor Opening Balance', 'AP', 'I', true),
  ('HQ', 'ADJ', 'AP Adjustment', 'PJ', 'A', true),
  ('HQ', 'PR', 'Purchase Requisition', 'PR', 'R', true),
  ('HQ', 'PO', 'Purchase Order', 'PO', 'O', true),
  ('HQ', 'IRN', 'Invoice Receipt No', 'IRN', 'N', true),
  ('HQ', 'SI', 'Single Entry Invoice', 'AP', 'I', false);
insert into ModuleAccess values ('HQ', 'SI', 'S', 'AP'), ('HQ', 'INV', 'S', 'AP');

insert into Currency values ('MYR', 'Ringgit Malaysia', 'RM'), ('USD', 'US Dollar', '$');
insert into XRate values ('MYR', '2099-12-31', 1, 1), ('USD', '2099-12-31', 4.5, 4.4);
insert into CreditTerm values ('30', '30 days', 30), ('0', 'Cash on delivery', 0);

insert into Chart values ('HQ', '1000', 'Bank'), ('HQ', '2000', 'Trade Creditors'), ('HQ', '5000', 'Purchases'),
  ('HQ', '5100', 'Freight Charges'), ('HQ', '5900', 'Discount Received');
insert into ChartDetail values ('HQ', 'AP', '5000'), ('HQ', 'AP', '5100'), ('HQ', 'AP', '5900');
insert into Vendor (branch, code, name, term_code, gl_code, curr) values
  ('HQ', 'V001', 'Alpha Supplies', '30', '2000', 'MYR'),
  ('HQ', 'V002', 'Beta Logistics', '30', '2000', 'MYR'),
  ('HQ', 'V003', 'Gamma Imports', '0', '2000', 'USD');
insert into Product values ('HQ', 'P01', 'Printer paper', '5000'), ('HQ', 'P02', 'Toner', '5000');
insert into Vendor_Product values ('HQ', 'V001', 'P01', 'Printer paper', 'MYR', 12.5, 1), ('HQ', 'V002', 'P01', 'Printer paper', 'MYR', 11.9, 1),
  ('HQ', 'V001', 'P02', 'Toner', 'MYR', 180, 1);
insert into ExpensesCode values ('HQ', 'E01', 'Freight', '5100'), ('HQ', 'E02', 'Purchases', '5000');
