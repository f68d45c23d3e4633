-- Test data of the JobReportWPF tests: three jobs of March 2026 on two devices, loaded after the
-- shipped schema (001_GALDEVIOJobReportWPF/src/Model/JobReports.sql).
INSERT INTO jobs (job_id, job_name, engrave_time_start, engrave_time_stop, device_name, host_name, user_name, laser_power_min, laser_power_max, warnings, job_status, job_status_enum, machine_serial, job_type, is_multibeam, bestimage_version, humidity_percent, enviromentment_temperature)
VALUES (1, 'Cylinder A', '2026-03-02 10:00:00', '2026-03-02 11:00:00', 'LEX 1', 'HOST1', 'op', '10.5', '80', '', 'Output OK', 1, '7', 0, 1, '5.80', 40, 21),
       (2, 'Sleeve B', '2026-03-03 09:00:00', '2026-03-03 09:30:00', 'LEX 1', 'HOST1', 'op', '10', '75', '', 'Output failed', 0, '7', 0, 0, '5.80', 40, 21),
       (3, 'Screen C', '2026-03-10 14:00:00', '2026-03-10 15:00:00', 'MAX 2', 'HOST2', 'svc', '12', '90', '', 'Output OK', 1, '12', 0, 0, '5.80', 45, 22);

INSERT INTO device_param (job_id, mode, width, circum, device_graph, mask_expose_mode, uv_exposer_option)
VALUES (1, 0, 1000.5, 600.25, '1,2,3,', 2, 1),
       (2, 0, 1000.5, 400, '1,2,3,', 0, 0),
       (3, 0, 800, 600.25, '1,2,3,', 0, 0);

INSERT INTO objects (sep_id, job_id, separation, name, width, height, resx, resy, remarks, calib_name, type)
VALUES (1, 1, 'Black', 'Logo.tif', 200, 100, 2540, 2540, '', 'CalibFlexo', 1),
       (2, 1, 'Cyan', 'Text.tif', 150, 50, 2540, 2540, '', 'CalibFlexo', 1),
       (3, 2, 'Black', 'Sleeve.tif', 300, 200, 2540, 2540, '', 'CalibSleeve', 1),
       (4, 3, 'Black', 'Screen.tif', 250, 250, 1270, 1270, '', 'CalibScreen', 1);

INSERT INTO output_param (sep_id, mode, engr_print_methode, print_medium, print_material, mesh, thickness, material_graph)
VALUES (1, 0, 1, 1, 'Default material', 0, 1.14, '0,50,100,'),
       (2, 0, 1, 1, 'Default material', 0, 1.14, '0,50,100,'),
       (3, 0, 1, 1, 'Default material', 0, 1.7, '0,50,100,'),
       (4, 0, 0, 0, 'Nickel', 305, 0.1, '0,50,100,');

INSERT INTO raster_param (sep_id, mode, resx, resy, lines, angle, graph_data, dotgain_graph_data)
VALUES (1, 0, 2540, 2540, 60, 45, '0,100,', '0,100,'),
       (4, 0, 1270, 1270, 40, 0, '0,100,', '0,100,');

INSERT INTO flexo_param (sep_id, relief_depth, relief_undercut_graph_data, gravure_falloff_data) VALUES (1, 0.6, '', '');
INSERT INTO marking_object_param (sep_id, marking_type, offset_y, stroke_width) VALUES (2, 1, 5, 0.2);
