-- A few sample bills for the start and the tests.

INSERT INTO currency_mst VALUES ('Rupees', 'Paise');

-- MHC_GST: PH1 "Y" (CGST and SGST), PH2 "V" (one tax), PH3 none.
INSERT INTO param_mst VALUES
    ('HO1', 'PH1', 'Y', '32AABCC1234D1Z5', 'INR'),
    ('HO1', 'PH2', 'V', '32AABCC1234D2Z4', 'INR'),
    ('HO1', 'PH3', 'N', '32AABCC1234D3Z3', 'INR');

INSERT INTO drug_licence VALUES
    ('PH1', '20B-KL-1234', 'KL-EKM-20B-1234/21B-1235'),
    ('PH2', '20B-KL-5678', 'KL-EKM-20B-5678/21B-5679'),
    ('PH3', '20B-KL-9012', 'KL-EKM-20B-9012/21B-9013');

-- U1 lacks ALLOW_ORIGINAL_BILL_PRINT, U2 holds it.
INSERT INTO user_menu VALUES
    ('HO1', 'U1', 'PB', 'S', 'PHARMACY_BILL'),
    ('HO1', 'U2', 'PB', 'S', 'PHARMACY_BILL'),
    ('HO1', 'U2', 'PB', 'S', 'ALLOW_ORIGINAL_BILL_PRINT');

INSERT INTO bill_mst (bmc_slno, bm_no, bmd_date, bmc_cacr, bmc_ipop, bmc_igstbill, pt_no, ptc_ptname, dpc_desc,
    bmn_yearage, bmn_monthage, bmn_dayage, pattype, fulladdress, doc_name, cuc_name, bdc_no, nsc_desc, remarks, username, counter, ouc_desc) VALUES
    (1001, 'PB/24/1001', '2024-11-05', 'C', 'OP', 'N', 'P0001', 'Anil Kumar', 'General Medicine', 45, 0, 0, 'General',
     'MG Road, Ernakulam', 'Dr. Meera Nair', NULL, NULL, NULL, 'take after food', 'cashier1', 'C1', 'Main Pharmacy'),
    (1002, 'PB/24/1002', '2024-11-06', 'I', 'IP', 'N', 'P0002', 'Fathima Beevi', 'Gastroenterology', 0, 7, 0, 'Insurance',
     'Beach Road, Alappuzha', 'Dr. Joseph Thomas', 'Star Health Insurance', 'W2-14', 'Ward 2', NULL, 'cashier2', 'C2', 'IP Pharmacy'),
    (1003, 'PB/24/1003', '2024-11-07', 'C', 'OP', 'Y', 'P0003', 'Suresh Reddy', 'Endocrinology', 52, 0, 0, 'General',
     'Banjara Hills, Hyderabad', 'Dr. Priya Menon', NULL, NULL, NULL, NULL, 'cashier1', 'C1', 'Main Pharmacy'),
    (1004, 'PB/24/1004', '2024-11-08', 'C', 'OP', 'N', 'P0004', 'Lakshmi Devi', 'General Medicine', 0, 0, 20, 'General',
     'Fort Kochi', 'Dr. Meera Nair', NULL, NULL, NULL, NULL, 'cashier1', 'C1', 'Main Pharmacy'),
    (1005, 'PB/24/1005', '2024-11-09', 'R', 'OP', 'N', 'P0005', 'George Mathew', 'Oncology', 61, 0, 0, 'Corporate',
     NULL, 'Dr. Arun Pillai', 'ABC Corporate Ltd', NULL, NULL, NULL, 'cashier2', 'C2', 'Main Pharmacy'),
    (1006, 'PB/24/1006', '2024-11-10', 'C', 'OP', 'N', 'P0006', 'Rekha Nair', 'Dermatology', 33, 0, 0, 'General',
     'Kakkanad', 'Dr. Sara John', NULL, NULL, NULL, NULL, 'cashier1', 'C1', 'Main Pharmacy'),
    (1007, 'PB/24/1007', '2024-11-11', 'C', 'OP', 'N', 'P0007', 'Joseph K', 'Orthopaedics', 70, 0, 0, 'General',
     'Aluva', 'Dr. Arun Pillai', NULL, NULL, NULL, NULL, 'cashier1', 'C1', 'Main Pharmacy');

INSERT INTO bill_dtl (bdn_slno, bmc_slno, it_code, itc_desc, genericname, mfc_desc, mfc_alias, itc_hsncode, itc_batchno, itd_expdate,
    itn_mrp, itn_originalmrp, itemmrpwithtax, txn_salper, bdn_cgstper, bdn_sgstper, mrn_igstper, rpc_scheme, sc_code,
    qty, looseqty, amount, bmn_disamt, bmn_saletax, bdn_cgstamt, bdn_sgstamt, bdn_igstamt, totalch, totalcr, totcess, copayment) VALUES
    (1, 1001, 'IT101', 'Paracetamol 500mg Tab', 'Paracetamol', 'Cipla Ltd', 'CIPLA', '30049099', 'PCM2401', '2026-08-31',
     2.00, 2.00, 2.00, 12, 6, 6, 0, 'N', NULL, 20, 0, 40.00, 0, 4.28, 2.14, 2.14, 0, 4.28, 0, 0, 0),
    (2, 1001, 'IT102', 'Amoxicillin 250mg Cap', 'Amoxicillin', 'Sun Pharma', 'SUN', '30041010', 'AMX2402', '2026-03-31',
     8.50, 8.50, 8.50, 12, 6, 6, 0, 'N', NULL, 10, 0, 85.00, 5.00, 9.10, 4.55, 4.55, 0, 9.10, 0, 0, 0),
    (3, 1001, 'IT103', 'Cough Syrup 100ml', 'Dextromethorphan', 'Dr Reddys', 'DRL', '30049011', 'CS2403', '2025-12-31',
     95.00, 0, 95.00, 18, 9, 9, 0, 'N', NULL, 1, 0, 95.00, 0, 14.50, 7.25, 7.25, 0, 14.50, 0, 0, 0),
    (4, 1002, 'IT104', 'Pantoprazole 40mg Tab', 'Pantoprazole', 'Alkem Labs', 'ALKEM', '30049099', 'PAN2404', '2026-06-30',
     6.00, 6.00, 6.00, 12, 6, 6, 0, 'Y', 'SH01', 30, 0, 180.00, 0, 19.28, 9.64, 9.64, 0, 0, 19.28, 0, 18.00),
    (5, 1002, 'IT105', 'Ceftriaxone 1g Inj', 'Ceftriaxone', 'Lupin Ltd', 'LUPIN', '30042019', 'CEF2405', '2026-01-31',
     55.00, 55.00, 55.00, 12, 6, 6, 0, 'Y', 'SH01', 4, 0, 220.00, 0, 23.58, 11.79, 11.79, 0, 0, 23.58, 0, 22.00),
    (6, 1003, 'IT106', 'Insulin Glargine Pen', 'Insulin Glargine', 'Biocon', 'BIOCON', '30043110', 'INS2406', '2026-02-28',
     750.00, 750.00, 750.00, 12, 0, 0, 12, 'N', NULL, 3, 0, 2250.00, 0, 241.07, 0, 0, 241.07, 241.07, 0, 0, 0),
    (7, 1004, 'IT101', 'Paracetamol 500mg Tab', 'Paracetamol', 'Cipla Ltd', 'CIPLA', '30049099', 'PCM2401', '2026-08-31',
     2.00, 2.00, 2.00, 12, 6, 6, 0, 'N', NULL, 5, 0, 10.00, 0, 1.07, 0.54, 0.53, 0, 1.07, 0, 0, 0),
    (8, 1005, 'IT108', 'Trastuzumab 440mg Inj', 'Trastuzumab', 'Biocon', 'BIOCON', '30021500', 'TRZ2408', '2026-05-31',
     50000.00, 50000.00, 50000.00, 5, 2.5, 2.5, 0, 'N', 'SC01', 3, 0, 150000.00, 0, 7142.86, 3571.43, 3571.43, 0, 7142.86, 0, 0, 0),
    (9, 1006, 'IT109', 'Cetirizine 10mg Tab', 'Cetirizine', 'Mankind Pharma', 'MANKIND', '30049099', 'CET2409', '2026-09-30',
     1.50, 1.50, 1.50, 12, 6, 6, 0, 'N', NULL, 10, 0, 15.00, 0, 1.61, 0.80, 0.80, 0, 1.61, 0, 0, 0),
    -- Bill 1007: a consumable with no generic name and no expiry after a medicine that has both.
    (10, 1007, 'IT110', 'Diclofenac 50mg Tab', 'Diclofenac', 'Novartis', 'NOVARTIS', '30049099', 'DIC2410', '2026-04-30',
     1.00, 1.00, 1.00, 12, 6, 6, 0, 'N', NULL, 10, 0, 10.00, 0, 1.07, 0.54, 0.53, 0, 1.07, 0, 0, 0),
    (11, 1007, 'IT111', 'Crepe Bandage 10cm', NULL, 'Nulife', 'NULIFE', '30059090', NULL, NULL,
     60.00, 60.00, 60.00, 12, 6, 6, 0, 'N', NULL, 1, 0, 60.00, 0, 6.43, 3.22, 3.21, 0, 6.43, 0, 0, 0);

-- Bill 1001 has two returns: the first takes back part of Paracetamol and all of Amoxicillin,
-- the second more Paracetamol.
INSERT INTO return_mst VALUES (1, 1001), (2, 1001), (3, 1002), (4, 1003), (5, 1004), (6, 1005), (7, 1006), (8, 1007);

INSERT INTO return_dtl (mrc_slno, bdn_slno, qty, looseqty, amount, bmn_disamt, bmn_saletax, bdn_cgstamt, bdn_sgstamt,
    bdn_igstamt, totalch, totalcr, totcess, copayment) VALUES
    (1, 1, 5, 0, 10.00, 0, 1.08, 0.54, 0.54, 0, 1.08, 0, 0, 0),
    (1, 2, 10, 0, 85.00, 5.00, 9.10, 4.55, 4.55, 0, 9.10, 0, 0, 0),
    (2, 1, 5, 0, 10.00, 0, 1.06, 0.53, 0.53, 0, 1.06, 0, 0, 0),
    (3, 4, 10, 0, 60.00, 0, 6.42, 3.21, 3.21, 0, 0, 6.42, 0, 6.00),
    (4, 6, 1, 0, 750.00, 0, 80.36, 0, 0, 80.36, 80.36, 0, 0, 0),
    (5, 7, 5, 0, 10.00, 0, 1.07, 0.54, 0.53, 0, 1.07, 0, 0, 0),
    (6, 8, 1, 0, 50000.00, 0, 2380.96, 1190.48, 1190.48, 0, 2380.96, 0, 0, 0),
    (7, 9, 4, 0, 6.00, 0, 0.64, 0.32, 0.32, 0, 0.64, 0, 0, 0),
    (8, 10, 2, 0, 2.00, 0, 0.21, 0.11, 0.10, 0, 0.21, 0, 0, 0);

INSERT INTO presc_dtl VALUES
    (1001, 'IT101', 'Tablet', '500 mg', '1-0-1', 5, 'Days', 'Oral', 'After food'),
    (1001, 'IT103', 'Bottle', '100 ml', '5 ml TDS', 3, 'Days', 'Oral', NULL);
