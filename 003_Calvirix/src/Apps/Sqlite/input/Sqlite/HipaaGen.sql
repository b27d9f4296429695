-- EDI control values of HipaaGen: one row per envelope data element (segment, element number, value).
CREATE TABLE EdiControl (Segment TEXT NOT NULL, NthDE TEXT NOT NULL, DValue TEXT, PRIMARY KEY (Segment, NthDE));
INSERT INTO EdiControl VALUES ('ISA', '01', '00');
INSERT INTO EdiControl VALUES ('ISA', '02', '');
INSERT INTO EdiControl VALUES ('ISA', '03', '00');
INSERT INTO EdiControl VALUES ('ISA', '04', '');
INSERT INTO EdiControl VALUES ('GS', '01', 'HC');
INSERT INTO EdiControl VALUES ('ST', '01', '837');
